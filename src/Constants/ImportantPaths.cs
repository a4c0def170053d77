/*
 * Builds the game's file and folder locations as StringBuilders rooted in either the documents
 * folder, under a subfolder named after the game, or the streaming folder. Folder paths usually
 * end in a slash. The constructor creates the fixed folders and writes readme files for imagery
 * and sounds if they are missing. ImportantPathsWithProfile adds per-player folders, which
 * ChangePlayerName creates. Each getter returns a new builder, so a caller may append to it
 * without changing later results. The mod getters and CoreModDir also create their folder each
 * time they are called.
 */
using SeltaVel.Core.ChangeControl;
using System;
using System.IO;
using SeltaVel.Core.Logger;
using UnityEngine;

namespace SeltaVel.Core.Constants
{

    /// <summary>
    /// File locations of the game, rooted in the documents folder and the streaming folder.
    /// </summary>
    public class ImportantPaths
    {
    

        /// <summary>
        /// Kept by reference, so RootDir reads the current GameName on every call.
        /// </summary>
        private readonly Game _game;
        private readonly string _docFolder;
        private readonly string _streamingFolder;

		public ImportantPaths(Game game, string docFolder, string streamingFolder)
		{
			_game = game;

			// Backslashes become forward slashes once, here, so derived paths use one separator
			// style; for example "C:\Docs" becomes "C:/Docs".
			_docFolder = docFolder.Replace("\\", "/");
			_streamingFolder = streamingFolder.Replace("\\", "/");

			// CreateDirectory also makes missing parent folders and does nothing when the folder
			// already exists, so running these again is harmless.
			Directory.CreateDirectory(WorkshopTempDir().ToString());
			Directory.CreateDirectory(LuaDir().ToString()); 
			Directory.CreateDirectory(AllProfilesDir().ToString());
			Directory.CreateDirectory(CopiedLogsDir().ToString());
			Directory.CreateDirectory(RootModDir().ToString());
			
			
			// Setup imagery 
			Directory.CreateDirectory(PlayerImageryDir().ToString());
			// The readme is written only when it is absent, so an edited copy is left in place.
			var infoFile = new FileInfo(PlayerImageryDir().Append("ReadmeV1.txt").ToString());
			if (!infoFile.Exists)
				File.WriteAllText(infoFile.FullName,
					"Place .jpg and .png imagery in this folder and include #background in the name to have it appear" +
					" on the main menu. Hologram projectors and flags can also open imagery here by using the same hashtag." +
					" An image file can contain multiple hashtags in the name. You may need to restart the game to find" +
					" new files in this folder.");
			
			// Setup sounds
			Directory.CreateDirectory(PlayerSoundDir().ToString());
			var soundInfoFile = new FileInfo(PlayerSoundDir().Append("ReadmeV1.txt").ToString());
			if (!soundInfoFile.Exists)
				File.WriteAllText(soundInfoFile.FullName,
					"Place .wav and .ogg music or sound clips in this folder and include hashtags (e.g #myplaylist) in the name so you" +
					" can reference it from sound blocks and the game's music system. An file can contain multiple hashtags in the name. You may need to" +
					" restart the game to find new files in this folder.");
		}

		/// <summary>
		/// Example: a documents folder of "C:/Docs" and a game named "Demo" give "C:/Docs/Demo/",
		/// and every player-side path extends this.
		/// </summary>
		public System.Text.StringBuilder RootDir()
        {
	        System.Text.StringBuilder builder = new System.Text.StringBuilder(_docFolder);
	        
	        builder.AppendFormat("/{0}/", _game.GameName);
            return builder;
        }

        public System.Text.StringBuilder StreamingDir()
        {
			// Streaming paths have no game-name segment, unlike RootDir.
			return new System.Text.StringBuilder(_streamingFolder + "/");
        }

        public System.Text.StringBuilder StreamingWorldsDir()
        {
            return StreamingDir().Append("Worlds/");
        }

        public System.Text.StringBuilder StreamingAssetBundlesDir()
        {
            return StreamingDir().Append("AssetBundles/");
        }

        public System.Text.StringBuilder StreamingLocalisations()
        {
            return StreamingDir().Append("Localisations/");
        }

        public System.Text.StringBuilder StreamingMisc()
        {
            return StreamingDir().Append("Misc/");
        }

        public System.Text.StringBuilder PlayerImageryDir()
        {
            return RootDir().Append("Imagery/");
        }
        
        public System.Text.StringBuilder StreamingImageryDir()
        {
            return StreamingDir().Append("Imagery/");
        }
        
        public System.Text.StringBuilder PlayerSoundDir()
        {
            return RootDir().Append("Sounds/");
        }

        public System.Text.StringBuilder StreamingSoundDir()
        {
            return StreamingDir().Append("Sounds/");
        }
        
        public System.Text.StringBuilder WorkshopTempDir()
        {
            return RootDir().Append("Workshop Temp/");
        }

        /// <summary>
        /// Deletes the temp folder and everything in it, and skips the delete when the folder is
        /// missing; FreshenWorkshopTempDir then recreates it empty.
        /// </summary>
        public void ClearWorkshopTempDir()
        {
            string s = WorkshopTempDir().ToString();
            if (Directory.Exists(s))
            {
                Directory.Delete(s, true);
            }
        }

        public void FreshenWorkshopTempDir()
        {
            ClearWorkshopTempDir();
            Directory.CreateDirectory(WorkshopTempDir().ToString());
        }

        /// <summary>
        /// Directory for lua scripts to load
        /// </summary>
        /// <returns></returns>
        public System.Text.StringBuilder LuaDir()
        {
            return RootDir().Append("Lua Scripts/");
        }

        /// <summary>
        /// Profiles are collections of player preferences.
        /// </summary>
        /// <returns></returns>
        public System.Text.StringBuilder AllProfilesDir()
        {
            return RootDir().Append("Player Profiles/");
        }

        /// <summary>
        /// The logs folder that the original .log files can be written to.
        /// </summary>
        /// <returns></returns>
        public System.Text.StringBuilder CopiedLogsDir()
        {
            return RootDir().Append("Logs/");
        }

		/// <summary>
		/// The location the running application writes its log to, so it can be copied to the logs folder.
		/// </summary>
		/// <returns></returns>
		public System.Text.StringBuilder OriginalLogFileName()
        {
			// On Windows the %AppData% value is joined with
			// "/../LocalLow/company/product/output_log.txt", and the ".." segment stays in the
			// text because nothing normalises it. Linux uses
			// "~/.config/unity3d/company/product/Player.log", macOS uses a fixed Player.log, and
			// any other platform throws.
			System.Text.StringBuilder builder = new System.Text.StringBuilder();
	        if (RuntimePlatform.WindowsPlayer == Application.platform || RuntimePlatform.WindowsEditor == Application.platform)
		        return builder.Append(Environment.GetEnvironmentVariable("AppData"))
			        .Append("/../LocalLow/")
			        .Append(Application.companyName)
			        .Append("/")
			        .Append(Application.productName)
			        .Append("/output_log.txt");
	        else if (RuntimePlatform.LinuxPlayer == Application.platform)
		        return builder.Append(Environment.GetEnvironmentVariable("HOME"))
			        .Append("/.config/unity3d/")
			        .Append(Application.companyName)
			        .Append("/")
			        .Append(Application.productName)
			        .Append("/Player.log");
	        else if (RuntimePlatform.OSXPlayer == Application.platform)
		        return builder.Append(Environment.GetEnvironmentVariable("HOME"))
			        .Append("/Library/Logs/Unity/Player.log");
	        else
		        throw new Exception("FtD can only be executed on Windiws, Mac, and Linux, not on '" + Application.platform.ToString() + "'");
             
        }

        /// <summary>
        /// Returns the mods folder in the player directory
        /// </summary>
        /// <returns></returns>
        public System.Text.StringBuilder RootModDir()
        {
            // Creates the folder on every call, so even a lookup that only needs the path touches
            // the disk.
            System.Text.StringBuilder builder = RootDir().Append("Mods/");
            Directory.CreateDirectory(builder.ToString());
            return builder;
        }

        /// <summary>
        /// Returns the mod folder for a given mod contained in the player directory
        /// Notice that the name has to be identical to the directory name.
        /// </summary>
        /// <returns></returns>
        public System.Text.StringBuilder GetSpecificModDir(string modFolderName)
        {
            // modFolderName is inserted as it is and must match the folder name exactly; the
            // folder is created if it is missing.
            System.Text.StringBuilder builder = RootModDir().AppendFormat("{0}/", modFolderName);
            Directory.CreateDirectory(builder.ToString());
            return builder;
        }
		
		public System.Text.StringBuilder GetSpecificCoreModDir(string modFolderName)
        {
            // CoreModDir has no trailing slash, so "/name/" is appended here. On Windows,
            // Path.Combine joins with a backslash, giving for example
            // "C:/Game/Streaming\Mods/name/".
            System.Text.StringBuilder builder = CoreModDir().AppendFormat("/{0}/", modFolderName);
            Directory.CreateDirectory(builder.ToString());
            return builder;
        }
        
        /// <summary>
        /// Returns a sub folder of a given mod contained in the player directory
        /// Notice that the name has to be identical to the directory name.
        /// </summary>
        /// <returns></returns>
        public System.Text.StringBuilder GetSpecificModSubDir(string modFolderName, string subFolderName)
        {
            System.Text.StringBuilder builder = RootModDir().AppendFormat("{0}/{1}/", modFolderName, subFolderName);
            Directory.CreateDirectory(builder.ToString());
            return builder;
        }

        /// <summary>
        /// Returns the assets folder for a given mod contained in the player directory
        /// Notice that the name has to be identical to the directory name.
        /// </summary>
        /// <returns></returns>
        public System.Text.StringBuilder GetSpecificModAssetDir(string modFolderName)
        {
            System.Text.StringBuilder builder = RootModDir().AppendFormat("{0}/Assets/", modFolderName);
            Directory.CreateDirectory(builder.ToString());
            return builder;
        }

		public string GetSpecificModAssetFile(string modFolderName, string assetFileName)
		{
			// Concatenation turns the builder into a string, so the file name follows the asset
			// folder directly, as in ".../Mods/MyMod/Assets/icon.png".
			string asset = GetSpecificModAssetDir(modFolderName) + assetFileName;
			return asset;
		}

        public System.Text.StringBuilder CustomBattleDir()
        {
            return RootDir().Append("CustomBattles/");
        }
		
		public System.Text.StringBuilder CoreModDir()
		{
			 // Unlike the other streaming paths, this one uses Path.Combine and has no trailing
			 // slash.
			 System.Text.StringBuilder builder = new System.Text.StringBuilder( Path.Combine( _streamingFolder,  "Mods" ) );
			Directory.CreateDirectory(builder.ToString());
			return builder; 
		}
    }

    /// <summary>
    /// Adds folders under "Player Profiles/&lt;PlayerName&gt;/". Until ChangePlayerName is called,
    /// both names are "temp", and PlayerNameValid treats "temp" as invalid.
    /// </summary>
    public class ImportantPathsWithProfile : ImportantPaths
    {
        public string SteamName { get; private set; }
        public string PlayerName { get; private set; }
        /// <summary>
        /// Also false for a null or empty name.
        /// </summary>
        public bool PlayerNameValid => false == string.IsNullOrEmpty(PlayerName) && PlayerName != "temp";

        public ImportantPathsWithProfile(Game game, string docFolder, string streamingFolder) : base(game, docFolder, streamingFolder)
        {
            PlayerName = "temp";
            SteamName = "temp";
        }

        /// <summary>
        /// Returns steam name if we have one, or the normal name if not
        /// </summary>
        /// <returns></returns>
        public string GetSteamName()
        {
            // "temp" serves as the no-value marker for SteamName too, so a real Steam name of
            // "temp" would fall through to PlayerName.
            if (SteamName != "temp")
            {
                return SteamName;
            }

            return PlayerName;
        }

        public void ChangeSteamName(string steamName)
        {
            SteamName = steamName;
        }

        /// <summary>
        /// The name becomes a folder name directly, and its folders are created at once. The saves,
        /// construct autosave and adventure-mode folders are not created here.
        /// </summary>
        public void ChangePlayerName(string playerName)
        {
            PlayerName = playerName;


            Directory.CreateDirectory(ProfileRootDir().ToString());
            Directory.CreateDirectory(BackupDir().ToString());
            Directory.CreateDirectory(GamestateDir().ToString());
            Directory.CreateDirectory(ConstructsDir().ToString());
            Directory.CreateDirectory(SubObjectDir().ToString());
            Directory.CreateDirectory(PrefabDir().ToString());
            Directory.CreateDirectory(ScreenshotDir().ToString());
            Directory.CreateDirectory(ProfileDetailsDir().ToString());
            Directory.CreateDirectory(MissileDir().ToString());
        }
		
		public System.Text.StringBuilder ProfileRootDir()
		{
			 return RootDir().AppendFormat("Player Profiles/{0}/", PlayerName);
		}

        public System.Text.StringBuilder ProfileDetailsDir()
        {
            return RootDir().AppendFormat("Player Profiles/{0}/Profile/", PlayerName);
        }

        public System.Text.StringBuilder BackupDir()
        {
            // ProfileRootDir already ends with a slash, so this text has two slashes in a row and
            // no trailing slash.
            return ProfileRootDir().Append("/Backup");
        }

        [System.Obsolete("not used anymore..")]
        public System.Text.StringBuilder GamestateDesignFile()
        {
            return ProfileRootDir().Append("GAMESTATE/designs.state");
        }

        public System.Text.StringBuilder GamestateDir()
        {
            return ProfileRootDir().Append("GAMESTATE/");
        }

        public System.Text.StringBuilder SavesBaseDir()
        {
            return ProfileRootDir().Append("Saves/");
        }

        public System.Text.StringBuilder SaveDir(Guid planetGuid, int saveIndex)
        {
            // Example: SaveDir(g, 3) gives ".../Saves/<guid>/3/" with the Guid in its default
            // hyphenated form, and the state and header files sit side by side there.
            return SavesBaseDir().AppendFormat("{0}/{1}/", planetGuid, saveIndex);
        }

        public System.Text.StringBuilder SaveStateFile(Guid planetGuid, int saveIndex)
        {
            return SaveDir(planetGuid, saveIndex).Append("state.state");
        }

        public System.Text.StringBuilder SaveHeaderFile(Guid planetGuid, int saveIndex)
        {
            return SaveDir(planetGuid, saveIndex).Append("header.state");
        }

        public System.Text.StringBuilder ConstructsDir()
        {
            return ProfileRootDir().Append("Constructables/");
        }

        public System.Text.StringBuilder ConstructAutosavesDir()
        {
            return ProfileRootDir().Append("ConstructablesAutosaves/");
        }

        public System.Text.StringBuilder MissileDir()
        {
            return ProfileRootDir().Append("Missiles/");
        }

        public System.Text.StringBuilder AdventureModeSavesBaseDir()
        {
            return ProfileRootDir().Append("AdventureMode/");
        }

        [System.Obsolete("Use SubObjectDir")]
        public System.Text.StringBuilder OldSubConstructsDir()
        {
            return ProfileRootDir().Append("SubConstructables/");
        }

        public System.Text.StringBuilder SubObjectDir()
        {
            return ProfileRootDir().Append("SubObjectsVersion2/");
        }

        [System.Obsolete("Use PrefabDir")]
        public System.Text.StringBuilder OldPrefabDir()
        {
            return ProfileRootDir().Append("Prefabs/");
        }

        public System.Text.StringBuilder PrefabDir()
        {
            return ProfileRootDir().Append("PrefabsVersion2/");
        }

        public System.Text.StringBuilder ScreenshotDir()
        {
            return ProfileRootDir().Append("Screenshots/");
        }

        /// <summary>
        /// Returns the name of a screenshot going out into the raw folder
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public System.Text.StringBuilder ScreenshotFilename(string name)
        {
            // The name is appended as it is, so the caller supplies any extension.
            return ScreenshotDir().Append(name);
        }
    }
}
