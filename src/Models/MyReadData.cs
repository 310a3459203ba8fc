namespace AdultSlicer.Models
{
    /// <summary>
    /// One folder row of TblFilesList, as the list page shows it.
    /// </summary>
    public class MyReadData
    {
        public bool Effective { get; set; }
        public string tEffective { get; set; }
        public int Favorite { get; set; }
        public string FilePath { get; set; }
        public string Title { get; set; }
        // Never null, so the list page's full rewrite of the table can insert every row.
        public string Memo { get; set; } = string.Empty;
        public long DL_Length { get; set; }
        public int Length { get; set; }
    }
}
