public class UploadOrDownUtil
{
    /// <summary>
    /// 上傳
    /// </summary>
    public const int UPLOADING = 0;
    /// <summary>
    /// 上傳進度
    /// </summary>
    public const int UPLOADPROGRESS = 1;
    /// <summary>
    /// 下載
    /// </summary>
    public const int DOWNLOADING = 2;
    /// <summary>
    /// 下載進度
    /// </summary>
    public const int DOWNLOADPROGRESS = 3;
}
