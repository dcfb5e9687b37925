// Scene Loader: loads the game (LoaderGame) under the "loading" text.
public static partial class Scenes
{
	static void Loader()
	{
		Obj<LoaderGame>("Loader");
		LoadingScreen loading = Obj<LoadingScreen>("LoadingScreen");
		loading.loading = Label("Loading", loading.gameObject);
		SendingData();
	}
}
