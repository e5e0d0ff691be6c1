using System.Collections.Generic;

namespace StringConstants
{
	/// <summary>
	/// Texts the game shows before or without the data tables: network and download popups,
	/// button labels, loading tips. They start in English; SetString, run once the tables are
	/// loaded, takes the button labels from the text table (the codes of
	/// UISystemPopUp.ButtonTextCode).
	/// </summary>
	public static class StringConst
	{
		private const int SubTitleIndex = 1;
		private const int MentIndex = 0;

		public static class SystemPopup
		{
			public static string ApplicationQuitTitle = "Quit";
			public static string ApplicationQuit = "Do you want to quit the game?";
		}

		public static string Ok = "OK";
		public static string Cancel = "Cancel";
		public static string Retry = "Retry";
		public static string Quit = "Quit";
		public static string Paragon = "Paragon ";

		public static string NetworkError = "Network Error";
		public static string NetworkReconnetion = "The connection to the server was lost. Reconnecting.";
		public static string NetworkRtry = "The connection is not secure. Please try again.";
		public static string NetworkInsecurity = "Insecure Network";
		public static string NetworkNotConnect = "Cannot connect to the network. Please check your connection and try again.";
		public static string DetectAirPlaneMode = "Airplane mode is on. Please turn it off and try again.";
		public static string WWWRtry = "The request failed. Please try again.";

		public static string VersionUpdate = "Update";
		public static string VersionUpdateToStore = "A new version is available. Please update from the store.";
		public static string DownloadAssetsTitle = "Download";
		public static string DownloadAssets = "Additional game data will be downloaded.";
		public static string DownLoading = "Downloading...";

		public static string[] LoadingTips = new string[]
		{
			"Loading...",
		};

		private static readonly Dictionary<int, string> _builtInButtonTexts = new Dictionary<int, string>
		{
			{ (int)UISystemPopUp.ButtonTextCode.OK, "OK" },
			{ (int)UISystemPopUp.ButtonTextCode.Cancel, "Cancel" },
			{ (int)UISystemPopUp.ButtonTextCode.Retry, "Retry" },
			{ (int)UISystemPopUp.ButtonTextCode.Done, "Done" },
			{ (int)UISystemPopUp.ButtonTextCode.Quit, "Quit" },
			{ (int)UISystemPopUp.ButtonTextCode.Accept, "Accept" },
			{ (int)UISystemPopUp.ButtonTextCode.Deny, "Deny" },
			{ (int)UISystemPopUp.ButtonTextCode.Contact, "Contact" },
		};

		/// <summary>
		/// Takes the texts the table has once the data tables are loaded.
		/// </summary>
		public static void SetString()
		{
			Ok = GetSystemText((int)UISystemPopUp.ButtonTextCode.OK, MentIndex);
			Cancel = GetSystemText((int)UISystemPopUp.ButtonTextCode.Cancel, MentIndex);
			Retry = GetSystemText((int)UISystemPopUp.ButtonTextCode.Retry, MentIndex);
			Quit = GetSystemText((int)UISystemPopUp.ButtonTextCode.Quit, MentIndex);
		}

		/// <summary>
		/// A system text by code: index MentIndex is the text, SubTitleIndex its title. It comes
		/// from the text table when the tables hold the code; else a built-in button label, or
		/// an empty string.
		/// </summary>
		public static string GetSystemText(int code, int index)
		{
			OBTARIX.DataTable table = OBTARIX.DataTable.Instance;
			if (code > 0 && table.IsLoadedData && table.HasCode(code))
			{
				return index == SubTitleIndex ? LocalizationUtil.GetSubTitle(code) : LocalizationUtil.GetMent(code);
			}

			string text;
			if (index == MentIndex && _builtInButtonTexts.TryGetValue(code, out text))
				return text;

			return string.Empty;
		}
	}
}
