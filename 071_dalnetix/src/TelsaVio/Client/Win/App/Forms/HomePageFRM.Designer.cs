using System.Windows.Forms;

namespace TelsaVio.Client.Win.App.Forms {
    partial class HomePageFRM {
    }
}
