/*
 * Static values shared across scenes: two image paths and one flag.
 */
using UnityEngine;


public class checkModle
{
    //存储训练数据库的代码
    public static string imagePath;
    //检验本地是否已有压缩图片
    public static string compressImagePath;
    //判断新的apk是不是上传了。如果上传了重新调到拍照场景
    public static bool haskitty = true;
}
