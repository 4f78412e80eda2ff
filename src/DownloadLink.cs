/*
 * Data holder deserialized from the download-link API response.
 */
using UnityEngine;

public class DownloadLink {
    public string link { get; set; }
    public string build_folder { get; set; }
    public int size { get; set; }
}
