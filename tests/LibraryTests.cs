using System.Windows.Forms;
using ElteLor.Windows.Forms;
using Xunit;

namespace Tests
{
    public class LibraryTests
    {
        [Fact]
        public void GroupBoxValue()
        {
            var group = new MirenoGroupBox();
            var a = new RadioButton { Tag = ".txt" };
            var b = new RadioButton { Tag = ".csv" };
            group.Controls.Add(a);
            group.Controls.Add(b);
            group.Value = ".csv";
            Assert.True(b.Checked);
            Assert.Equal(".csv", group.Value);
        }
    }
}
