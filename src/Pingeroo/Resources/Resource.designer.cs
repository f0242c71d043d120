namespace TorlaLia
{
	public partial class Resource
	{
		public partial class Id
		{
			public const int txtHost = 0x7f060000;
			public const int btnGo = 0x7f060001;
			public const int btnBookmark = 0x7f060002;
			public const int txtConsole = 0x7f060003;
			public const int llAds = 0x7f060004;
			public const int txtPingTimeout = 0x7f060005;
			public const int lvBookmarks = 0x7f060006;
			public const int txtName = 0x7f060007;
			public const int txtBookmarkHost = 0x7f060008;
			public const int btnBookmarkSave = 0x7f060009;
		}

		public partial class Layout
		{
			public const int about = 0x7f030000;
			public const int bookmarks = 0x7f030001;
			public const int dialog_bookmark = 0x7f030002;
			public const int main = 0x7f030003;
			public const int settings = 0x7f030004;
		}

		public partial class Style
		{
			public const int SlideUpDown = 0x7f050000;
			public const int Theme_Day = 0x7f050001;
		}
	}
}
