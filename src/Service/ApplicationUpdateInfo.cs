namespace QuariVan.LARP64.Updater.Service
{
    /// <summary>
    /// The newest version of the application, as the update manifest tells it.
    /// </summary>
    public class ApplicationUpdateInfo
    {
        public string ID { get; set; }
        public string Version { get; set; }
        public string DownLoadLocation { get; set; }
    }
}
