/*
 * Upload results: Success is zero, known failures negative.
 */
namespace Obmevex.Util.Ueditor
{
    public enum UeditorUploadState
    {
        Success = 0,
        SizeLimitExceed = -1,
        TypeNotAllow = -2,
        FileAccessError = -3,
        NetworkError = -4,
        /// <summary>
        /// Unknown alone is positive.
        /// </summary>
        Unknown = 1,
    }
}
