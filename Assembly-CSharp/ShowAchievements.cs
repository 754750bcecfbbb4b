using UnityEngine;

public class ShowAchievements : MonoBehaviour
{
    private static System.Action<bool> AuthenticateAchievements = (bool success) => {
        // Stores 1 after successful sign-in and 2 after failure under "gplay".
        if(success==false){PlayerPrefs.SetInt("gplay",2);}else{PlayerPrefs.SetInt("gplay",1);}
    };

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }


    public void OnMouseDown()
    {
        // Makes Google Play Games the Social backend before signing in.
        GooglePlayGames.PlayGamesPlatform.Activate();
        // The UI is asked for once sign-in has answered.
        Social.localUser.Authenticate((bool success) => { AuthenticateAchievements(success); Social.ShowAchievementsUI(); });
    }
}
