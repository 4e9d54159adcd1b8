/*
 * Bridges to the Android activity. getInstance looks up UnityPlayer's currentActivity once and
 * caches it in the static jo, and every other method forwards to a Java method of that activity by
 * name. The object[] methods hand the array over as the Java method's argument list.
 * AndroidJavaClass and AndroidJavaObject work only in an Android player.
 */
using UnityEngine;

public class ToolScript
{
    private static AndroidJavaClass jc;
    private static AndroidJavaObject jo;
    private static ToolScript instance;
    public static ToolScript getInstance
    {
        get
        {
            if (instance == null)
            {
                // The activity is looked up before the instance is created, so a non-null instance
                // means jo was already set.
                jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                instance = new ToolScript();
            }
            return instance;
        }
    }
    public void openAlbum()
    {
        jo.Call("openAlbum");
    }
    public void savePhoto(object[] o)
    {
        // The array is passed as Call's params argument, so its elements become separate Java
        // arguments.
        jo.Call("saveImage", o);
    }
    public void updateAlbum(string imagePath)
    {
        jo.Call("updateAlbum", imagePath);
    }
    public void saveJPGImage(object[] o)
    { 
        jo.Call("saveJPGImage", o); 
    }
    public void showMsg(string str)
    {
        // Some Java method names differ from the C# names: TosMsg here, and recordPageId,
        // resetPageId, localLanguage, dismissDialog, uploadFail and UploadPicture below.
        jo.Call("TosMsg",str);
    }
    public void openActivityPage()
    {
        jo.Call("openActivityPage");
    }
    public void openEventPage()
    {
        jo.Call("openEventPage");
    }
    public void loadSceneDialog(bool flag)
    {
        jo.Call("loadSceneDialog",flag);
    }
    public void uploadDialog(object[] o)
    {
        jo.Call("uploadDialog", o);
    }
    public void changePage()
    {
        jo.Call("recordPageId");
    }
    public void resetPage()
    {
        jo.Call("resetPageId");
    }
    public void recordSharedImagePath(string str)
    {
        jo.Call("recordSharedImagePath",str);
    }
    public void openUrl(string url)
    {
        jo.Call("openUrl",url);
    }

    public bool isWIFI()
    {
        // Call<bool> returns the Java method's boolean result as a C# bool.
        return jo.Call<bool>("isWIFI");
    }
    public void addPlat(string platName) 
    {
        jo.Call("addPlat",platName);
    }
    public void delPlat(string platName)
    {
        jo.Call("delPlat", platName);
    }
    public void disDialog() 
    { 
        jo.Call("disDialog");
    }

    public string loacalLanguage() 
    {
        return jo.Call<string>("localLanguage");
	}
    //获取图片存储路径 
    public string saveImagePath(string fileName) 
    {
        // Returns whatever string the Java side builds from fileName.
        return jo.Call<string>("saveImagePath", fileName);
    }
    //关闭加载界面 
    public void disLoadingDialog()
    {
        jo.Call("dismissDialog");
    }
    //上传完毕
    public void UploadComplete(object[] o)
    {
        jo.Call("UploadComplete", o);
    }
    //开关闪光灯
    public void openFlashLight(bool flag)
    {
        jo.Call("openFlashLight", flag);
    }

    //上传失败

    public void uploadFair()
    {
        jo.Call("uploadFail");
    }
    //储存identcodeid;
    public void saveRecData(object[] obj)
    {
        jo.Call("saveRecData",obj);
    }
    //上传图片到apk
    public void uploadPic()
    {
        jo.Call("UploadPicture");
    }
    //关闭Uapload
    public void disUploadDialog()
    {
        jo.Call("disUploadDialog");
    }
}
