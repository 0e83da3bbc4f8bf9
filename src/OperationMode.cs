/// <summary>
/// Transfer direction: Upload is 0 and Download is 1.
/// </summary>
public enum OperationMode
{
    Upload,
    Download,
}
