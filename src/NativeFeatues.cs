/*
 * Keeps one persistent object that binds to an Android Java plugin class and forwards toast, alert
 * dialog, share, camera and notification requests to its static methods. Awake hands the plugin
 * the current Unity activity once, before any other call can use it. Every public method checks
 * the static class handle and does nothing while it is null. ShowUnityAd reports ad errors through
 * ShowLongToast.
 */
using UnityEngine;

public class NativeFeatues : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; the static field outlives scene loads along with that
    /// object.
    /// </summary>
    public static NativeFeatues inst;
    static AndroidJavaClass nativeJavaClass = null;

    void Awake()
    {
        if (inst == null)
        {
            inst = this;
            DontDestroyOnLoad(gameObject);

            nativeJavaClass = new AndroidJavaClass("ozgurgorgulu.unitydeviceinfoplugin.Native");
            // The plugin receives the running Unity activity here, ahead of any toast or dialog
            // request.
            nativeJavaClass.CallStatic("SetContext", new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity"));
        }
        else
        {
            // Later copies destroy themselves so only the first instance and its plugin binding
            // survive.
            Destroy(gameObject);
        }
    }

    public void ShowShortToast(string mes)
    {
        if (nativeJavaClass != null)
        {
            // The last argument picks the toast length: false here for short, true in
            // ShowLongToast.
            nativeJavaClass.CallStatic("ShowToast", mes, false);
        }
    }

    public void ShowLongToast(string mes)
    {
        if (nativeJavaClass != null)
        {
            nativeJavaClass.CallStatic("ShowToast", mes, true);
        }
    }

    public void ShowAlertDialog()
    {
        if (nativeJavaClass != null)
        {
            nativeJavaClass.CallStatic("ShowAlertDialog", "This is alert dialog title.", "Sample message", "Dismiss", true);
        }
    }

    public void Share()
    {
        if (nativeJavaClass != null)
        {
            nativeJavaClass.CallStatic("Share", "This is shared text.", "Example share intent");
        }
    }

    public void OpenCamera()
    {
        if (nativeJavaClass != null)
        {
            nativeJavaClass.CallStatic("OpenCamera");
        }
    }

    public void SendNotification()
    {
        if (nativeJavaClass != null)
        {
            nativeJavaClass.CallStatic("SendNotification", "Notification title", "Notification content");
        }
    }
}
