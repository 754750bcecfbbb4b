using UnityEngine;

public class ShowLeaderboard : MonoBehaviour
{
   private static System.Action<bool> AuthenticateLeaders = (bool success) => {
        // Same "gplay" convention as ShowAchievements: 1 success, 2 failure.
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
        GooglePlayGames.PlayGamesPlatform.Activate();
        Social.localUser.Authenticate((bool success) => { AuthenticateLeaders(success); Social.ShowLeaderboardUI(); });
    }

    public void ShowMalignityBoard()
    {
        GooglePlayGames.PlayGamesPlatform.Activate();
        // Opens one specific leaderboard instead of the list of all boards, once sign-in has answered.
        Social.localUser.Authenticate((bool success) => { AuthenticateLeaders(success); GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI("YOUR_LEADERBOARD_ID"); });
    }
}
