/*
 * Holds one file's context-menu entry and keeps the heart string DS_Favorite in step with the
 * numeric Favorite rating.
 */
namespace AdultSlicer.Models
{
    public class MyContextMenu
    {
        public string Title { get; set; }
        public int Number { get; set; }
        public string FilePath { get; set; }
        public string DS_Favorite { get; set; }

        private int _Favorite;
        public int Favorite
        {
            get => _Favorite;
            // Each set rebuilds DS_Favorite, so a value of 2 gives ❤❤; Number is left unchanged.
            set
            {
                _Favorite = value;
                var t_Favorite = string.Empty;
                for (int i = 0; i < value; i++)
                {
                    t_Favorite += "❤";
                }
                DS_Favorite = t_Favorite;
            }
        }
    }
}
