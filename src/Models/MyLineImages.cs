namespace AdultSlicer.Models
{
    /// <summary>
    /// A video's path, its eight thumbnail files and its frame size.
    /// </summary>
    public class MyLineImages
    {
        public string FilePath { get; set; }
        public string Img0_Path { get; set; }
        public string Img1_Path { get; set; }
        public string Img2_Path { get; set; }
        public string Img3_Path { get; set; }
        public string Img4_Path { get; set; }
        public string Img5_Path { get; set; }
        public string Img6_Path { get; set; }
        public string Img7_Path { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
    }
}
