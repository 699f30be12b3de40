/*
 * Downloads one asset bundle from the server and checks it each frame, and OnGUI shows the error
 * or the bytes received. When the download finishes, the bundle is read through assetBundle and a
 * scene is then loaded additively.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Test : MonoBehaviour
{
    private WWW www;
    private string str = string.Empty;

    // Start is called before the first frame update
    void Start()
    {
        www = new WWW(UrlManagerC.getUrl() + "/maps/s10101/s10101.ab");
    }

    // Update is called once per frame
    void Update()
    {
        if (www != null)
        {
            if (www.error != null)
            {
                str = www.error;
                www = null;
            }
            else if (www.isDone)
            {
                AssetBundle ab = www.assetBundle;
                SceneManager.LoadScene("xinshoucun",LoadSceneMode.Additive);
                www = null;
            }
            else
            {
                str = www.bytesDownloaded + ".a";
            }
        }

    }

    void OnGUI()
    {
        GUI.Label(new Rect(0, 0, 300, 300), str);
    }
}
