/*
 * Holds update information for a client: the file URL, versions as text and as integers, a
 * forced-update flag, the file hash and a remark. The integer inner versions are kept separate
 * from the text versions.
 */
namespace Galvivel.Windows.Models.ApiModels.Update
{
    public class ClientUpdateViewModel
    {
        public string app_file_url { get; set; }
        public string current_version { get; set; }

        public string current_version_id { get; set; }

        public int current_inner_version { get; set; }

        public int inner_version { get; set; }

        public bool force_update { get; set; }

        public string file_hash_code { get; set; }

        public string remark { get; set; }
    }
}
