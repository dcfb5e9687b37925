// Scene Downloader: the asset download, its "files to download" / "update the app" pop-up, and the retry pop-up.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Builds the download progress widgets and the hidden update pop-up, linking the pop-up, its
	/// button script and the downloader both ways.
	/// </summary>
	static void Downloader()
	{
		DownloaderScript downloader = Obj<DownloaderScript>("Downloader");
		GameObject root = downloader.gameObject;
		downloader.progressbar = Obj<UISprite>("ProgressBar", root);
		downloader.progresspercent = Label("Percent", root);
		downloader.progressfiles = Label("Files", root);
		downloader.title = Label("Title", root);
		downloader.tip = Label("Tip", root);
		downloader.warning = Label("Warning", root);

		// Starts hidden; Program looks it up by this exact name.
		PopUpHasToUpdateManager popUp = Obj<PopUpHasToUpdateManager>("PopUpHasToUpdate", root, false);
		popUp.labelTittle = Label("Tittle", popUp.gameObject);
		OnClickButtonUpdate update = Add<OnClickButtonUpdate>(Button("ButtonUpdate", popUp.gameObject));
		update.gameObjectPopUpHasToUpdate = popUp.gameObject;
		update.scriptDownloaderScript = downloader;
		// Program reads this field from the pop-up; when its type is FILES, Program sends OnClick
		// to the button once.
		popUp.scriptOnClickButtonUpdate = update;
		downloader.scriptPopUpHasToUpdateManager = popUp;

		SendingData();
	}
}
