/*
 * Holds file paths for four screenshot PNGs inside a "data" folder under the persistent data path,
 * computed once when the class is first initialized.
 */
using UnityEngine;

public static class Constants {
	public static readonly string DATA_FOLDER 				= "/data/";
	public static readonly string PERSISTENT_DATA_FOLDER 	= Application.persistentDataPath + DATA_FOLDER;


	public static readonly string SCREENSHOT_QUEST_FILE 	= PERSISTENT_DATA_FOLDER + "squest.png";
	public static readonly string SCREENSHOT_CAPTURE_FILE 	= PERSISTENT_DATA_FOLDER + "scapture.png";
	public static readonly string SCREENSHOT_FOUNTAIN_FILE 	= PERSISTENT_DATA_FOLDER + "sfountain.png";
	public static readonly string SCREENSHOT_EVOLVE_FILE 	= PERSISTENT_DATA_FOLDER + "sevolve.png";
}
