/*
 * Keeps one persistent ShareManager and opens the Android share intent through AndroidSocialGate,
 * either with a given image or with a capture of the current screen. The screen path runs a
 * coroutine on the singleton, so an instance must have woken before the static share call is used.
 */
using UnityEngine;
using System.Collections;
using System;


public class ShareManager : MonoBehaviour
{
    #region Instance

    private static ShareManager _instance;

    public static ShareManager instance
    {
        get
        {
            return _instance;
        }
    }

    #endregion

    void Awake()
    {
        // The first instance survives scene loads, and any later duplicate destroys its own game
        // object.
        if (_instance == null)
        {
            _instance = this;
            init();
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void OnPackageCheckResult(AN_PackageCheckResult res)
    {
        if (res.IsSucceeded)
        {
            Debug.Log(res.packageName + " is installed on this device");
        }
        else
        {
            Debug.Log(res.packageName + " is not installed on this device");
        }
    }

    private static string TwitterAndroidPackageName = "com.twitter.android";
    private static string FacebookAndroidPackageName = "com.facebook.katana";



    private void init()
    {
    }

    private IEnumerator CoGetScreenTexture2D(Action<Texture2D> result)
    {
        // Reading pixels after the frame is rendered captures the finished screen. The texture is
        // full screen size, RGB24, without mipmaps.
        yield return new WaitForEndOfFrame();
        int width = Screen.width;
        int height = Screen.height;
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();
        result(tex);
    }

    /// <summary>
    /// 현재 화면을 촬영하여 문구와 이미지를 같이 공유한다.
    /// </summary>
    public static void ShowNativeSharePopupWithImage(string caption, string message)
    {
        Texture2D tex = null;
        instance.StartCoroutine(instance.CoGetScreenTexture2D((Texture2D value) => {
            tex = value;
            ShareManager.ShowNativeSharePopupWithImage(caption, message, tex);
            // The capture is destroyed right after the share call returns.
            Destroy(tex);
        }));
    }

    /// <summary>
    /// 주어진 이미지와 문구를 공유한다.
    /// </summary>
    public static void ShowNativeSharePopupWithImage(string caption, string message, Texture2D tex)
    {
        AndroidSocialGate.StartShareIntent(caption, message, tex, string.Empty);
    }
}
