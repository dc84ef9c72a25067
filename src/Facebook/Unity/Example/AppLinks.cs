namespace Facebook.Unity.Example
{
    /// <summary>
    /// Example of using Deferred AppLink for installation attribution.
    /// </summary>
    class AppLinks : MenuBase
    {
        /// <summary>
        /// If a deep link has been clicked for this application's App Link,
        /// a link will be returned here, otherwise it will fall back to a create deferred app link url
        /// for installation attribution.
        /// </summary>
        protected override void GetGui()
        {
            if (this.Button("Get App Link"))
            {
                // The result is handled asynchronously by HandleResult.
                FB.GetAppLink(this.HandleResult);
            }

            // Deferred app links are only requested on mobile, since that call goes through
            // FB.Mobile.
            if (Constants.IsMobile)
            {
                if (this.Button("Fetch Deferred App Link"))
                {
                    FB.Mobile.FetchDeferredAppLinkData(this.HandleResult);
                }
            }
        }
    }
}
