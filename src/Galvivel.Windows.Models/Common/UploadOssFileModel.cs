/*
 * Pairs originalFilePath with encriptFilePath, two plain path strings with no logic.
 */
namespace Galvivel.Windows.Models.Common
{
	 public class UploadOssFileModel
	{
        public string originalFilePath { get; set; }

        public string encriptFilePath { get; set; }
    }
}
