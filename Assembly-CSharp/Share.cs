/*
 * Runs a two-press screenshot share button. The first press of SharePic hides the hideObjects,
 * shows the input field, swaps in the share sprite and disables Baby_2's collider. The second
 * press hides the button, edit icon and cancel button, shows the watermark and starts
 * ShareScreenshot. That coroutine waits for rendering to finish, saves the screen as a PNG in
 * persistent storage, opens an Android share intent when not in the editor, then restores the
 * normal scene. CancelShare undoes the first press without capturing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class Share : MonoBehaviour
{
    public GameObject inputField;
    public GameObject[] hideObjects;
    public Image editIcon;
    public GameObject cancelShareBtn;
    public Sprite camImage;
    public Sprite shareImage;
    public Text watermark;
    /// <summary>
    /// Set while ShareScreenshot runs, so further presses start no second capture.
    /// </summary>
    bool isProcessing=false;
    /// <summary>
    /// True from the first press until a cancel or the end of a capture, and chooses which step
    /// SharePic takes.
    /// </summary>
    bool setupDone=false;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    //if we are not in share mode already then set the scene back up
    public void SetupScene()
    {
        for(int i=0;i<hideObjects.Length;i++)
        {
            hideObjects[i].SetActive(false);
        }
        inputField.SetActive(true);
        setupDone = true;
        Image camButton=GetComponent<Image>();
        camButton.sprite=shareImage;
        GameObject.Find("Baby_2").GetComponent<CapsuleCollider>().enabled=false;
        cancelShareBtn.SetActive(true);
    }

    public void CancelShare()
    {
        for(int i=0;i<hideObjects.Length;i++)
        {
            hideObjects[i].SetActive(true);
        }
        editIcon.enabled=true;
        inputField.SetActive(false);
        Image camButton=GetComponent<Image>();
        camButton.sprite=camImage;
        Vector4 shown=new Vector4(1f,1f,1f,1f);
        camButton.color=shown;
        GameObject.Find("Baby_2").GetComponent<CapsuleCollider>().enabled=true;
        cancelShareBtn.SetActive(false);
        setupDone=false;
        watermark.gameObject.SetActive(false);

    }


    //we are in share mode so share
    public void SharePic()
    {
        // Presses do nothing while an object named Payment(Clone) exists in the scene.
        if(GameObject.Find("Payment(Clone)")==null)
        {
            if(setupDone)
            {
                if(isProcessing==false)
                {
                    Image camButton=GetComponent<Image>();
                    // Zero alpha keeps the button out of the screenshot without changing its
                    // sprite.
                    Vector4 hidden=new Vector4(1f,1f,1f,0f);
                    camButton.color=hidden;
                    editIcon.enabled=false;
                    cancelShareBtn.SetActive(false);
                    watermark.gameObject.SetActive(true);
                    StartCoroutine(ShareScreenshot());
                }
            }
            else
            {
                SetupScene();
            }
        }
    }

    public IEnumerator ShareScreenshot()
    {
        isProcessing=true;
        // ReadPixels needs the finished frame, so the capture waits for end of frame; the hiding
        // done in SharePic is drawn by then.
        yield return new WaitForEndOfFrame();
        Texture2D screenTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
        screenTexture.ReadPixels(new Rect(0f, 0f, Screen.width, Screen.height), 0, 0);
        screenTexture.Apply();
        byte[] dataToSave = screenTexture.EncodeToPNG();
        Destroy(screenTexture);
        // The file is named from local time to the second, so two captures in the same second
        // write the same path.
        string destination = Path.Combine(Application.persistentDataPath, System.DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");
        File.WriteAllBytes(destination, dataToSave);

        // In the editor the PNG is still saved but no share sheet opens.
        if (!Application.isEditor)
        {
                AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
                AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
                intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

                AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
                AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + destination);
                intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
                intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "Your very own Cthulhu! Download: https://play.google.com/store/apps/details?id=com.torteren.cthulhu");

                intentObject.Call<AndroidJavaObject>("setType", "image/png");
                AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
                currentActivity.Call("startActivity", intentObject);
        }

        // Restores the scene as CancelShare does; the cancel button stays hidden because SharePic
        // already hid it.
        isProcessing=false;
        for(int i=0;i<hideObjects.Length;i++)
        {
            hideObjects[i].SetActive(true);
        }
        editIcon.enabled=true;
        inputField.SetActive(false);
        Image camButton=GetComponent<Image>();
        camButton.sprite=camImage;
        Vector4 shown=new Vector4(1f,1f,1f,1f);
        camButton.color=shown;
        GameObject.Find("Baby_2").GetComponent<CapsuleCollider>().enabled=true;
        watermark.gameObject.SetActive(false);
        setupDone=false;
    }
}
