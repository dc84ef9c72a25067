/*
 * Draws one menu button that asks the SDK to refresh the current access token and passes the
 * outcome to the shared HandleResult callback.
 */
namespace Facebook.Unity.Example
{
    /// <summary>
    /// Example use of the access token.
    /// </summary>
    class AccessTokenMenu : MenuBase
    {
        protected override void GetGui()
        {
            if (this.Button("Refresh Access Token"))
            {
                FB.Mobile.RefreshCurrentAccessToken(
                    new FacebookDelegate<IAccessTokenRefreshResult>(this.HandleResult));
            }
        }
    }
}
