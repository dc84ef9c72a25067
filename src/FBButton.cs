/*
 * Sets up a Facebook button from the login state each time it is enabled. When not logged in,
 * disableWhenNotSignedIn hides the whole object and takes priority. Otherwise
 * inactiveWhenNotSignedIn keeps it visible but not clickable. With both flags off, it is left
 * unchanged. When logged in, it is shown and clickable.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

[RequireComponent(typeof(Button))]
public class FBButton : MonoBehaviour {

    [SerializeField]
    protected bool inactiveWhenNotSignedIn = true;
    [SerializeField]
    protected bool disableWhenNotSignedIn;
    protected Button m_FaceBookButton;
    
    public Button FaceBookButton {
        get
        {
            if (m_FaceBookButton == null)
            {
                m_FaceBookButton = GetComponent<Button>();

            }
            return m_FaceBookButton;
        }
    }

    void OnEnable () {

        var isLoggedIn = FB.IsInitialized && FB.IsLoggedIn;

        if (!isLoggedIn)
        {

            if (disableWhenNotSignedIn)
            {
                // A deactivated object gets no further OnEnable calls until something else
                // re-enables it.
                gameObject.SetActive (false);
            }
            else if (inactiveWhenNotSignedIn)
            {
                gameObject.SetActive (true);
                FaceBookButton.interactable = false;
            }
            

        } else {
            gameObject.SetActive (true);
            FaceBookButton.interactable = true;
        }

    }

    public void Logout()
    {
        // Only the button is made non-interactable; the object stays visible until the next enable
        // applies the flags.
        FB.LogOut ();
        FaceBookButton.interactable = false;
    }
}
