/*
 * Checks that the String captions follow CurrentUICulture; the ja-JP row expects a Japanese search
 * caption and a Chinese loading caption.
 */
using System.Globalization;
using Xunit;

namespace AdultSlicer.Tests
{
    public class StringTests
    {
        [Theory]
        [InlineData("en-US", "Search", "Loading")]
        [InlineData("ja-JP", "検索", "加载中")]
        public void CaptionsFollowTheUICulture(string culture, string search, string loading)
        {
            CultureInfo.CurrentUICulture = new CultureInfo(culture);

            Assert.Equal(search, String.BtnSearch);
            Assert.Equal(loading, String.Loading);
        }
    }
}
