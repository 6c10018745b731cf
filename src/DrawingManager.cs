/*
 * Stores and finds a user's colouring work on disk under the current profile folder. Finished
 * drawings live in drawings/imageId/creationId and inspiration content under inspiration/id. Save
 * methods create the creation folder on demand, write drawing.xml, imageId_fill.png,
 * imageId_sharing.jpg or imageId.png into it, and return the written path. The matching Get
 * methods rebuild that path and return it only if the file exists, otherwise an empty string. The
 * ById lookups prefix the drawings or inspiration root and hand off to shared folder helpers,
 * which return null for a missing folder.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using Random = UnityEngine.Random;
using ValnoNor.User;
using System.Text;


/**
* @Desc         This is a singleton for managing drawings, amongst other things for saving and retrieving drawings and inspiration images
*/
//------------------------------------------------------------------------------------
using System;
using ValnoNor.Data;


public class DrawingManager
{
    /// <summary>
    /// Created on first read of instance and reused afterwards. The root paths are recomputed from
    /// CurrentProfileFolder on every read, so a profile switch takes effect without resetting this
    /// field.
    /// </summary>
    private static DrawingManager _instance = null;
    public static DrawingManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new DrawingManager();
            }
            return _instance;
        }
    }

    public const string DRAWINGS_FOLDER = "drawings";
    public const string DRAWINGS_XML_FILENAME = "drawing.xml";
    public const string INSPIRATION_FOLDER = "inspiration";
    

    public string InspirationsRootFolder
    {
        get
        {
            // The folder name is appended to CurrentProfileFolder with no separator added in
            // between.
            string path = SB_UserProfileManager.instance.CurrentProfileFolder + INSPIRATION_FOLDER;
            return path;
        }
    }

    public string[] InspirationsContentFolders
    {
        get
        {
            // Creates the root when absent, so a fresh profile gets an empty array instead of a
            // missing-directory exception. Entries are full paths in the platform's separator
            // style.
            if (!Directory.Exists(InspirationsRootFolder))
            {
                Directory.CreateDirectory(InspirationsRootFolder);
            }
            return Directory.GetDirectories(InspirationsRootFolder);
        }
    }

    public string DrawingsRootFolder
    {
        get
        {
            string path = SB_UserProfileManager.instance.CurrentProfileFolder + DRAWINGS_FOLDER;
            return path;
        }
    }

    public string[] DrawingsContentFolders
    {
        get
        {            
            // Same on-demand creation as the inspiration root, so this never fails just because
            // the drawings folder was not made yet.
            if (!Directory.Exists(DrawingsRootFolder))
            {
                Directory.CreateDirectory(DrawingsRootFolder);
            }
            return Directory.GetDirectories(DrawingsRootFolder);
        }
    }

    /// <summary>
    /// Returns the text after the last forward slash, e.g. ".../drawings/cat" gives "cat". A path
    /// with no forward slash, such as one still using backslashes, yields an empty string, so
    /// callers normalise separators first.
    /// </summary>
    public string GetDrawingID(string folderPath)
    {
        string id = string.Empty;
        int lastSlash = folderPath.LastIndexOf("/");
        if (lastSlash > -1)
        {
            id = folderPath.Substring(lastSlash + 1);
        }        

        return id;
    }

    /// <summary>
    /// Counts creation folders across all image folders: each drawings/imageId folder adds its
    /// subfolder count. Example: image folders a with 2 creations and b with none give 2.
    /// </summary>
    public int GetNumberOfUserDrawings()
    {
        string[] drawingContentFoldersArr = instance.DrawingsContentFolders;
        
        int totalDrawingFolders = 0;

        for (int i = 0; i < drawingContentFoldersArr.Length; i++)
        {
            string path = drawingContentFoldersArr[i];
            // GetDrawingID splits only on '/', so Windows-style backslashes must become forward
            // slashes first.
            path = path.Replace("\\", "/");
            string drawingID = instance.GetDrawingID(path);

            DirectoryInfo[] directories = instance.GetDrawingDirectoriesByID(drawingID);
            // Null means the image folder no longer exists; it then adds nothing to the total.
            if (directories != null && directories.Length > 0)
            {
                totalDrawingFolders += directories.Length;
            }            
        }

        return totalDrawingFolders;
    }
    #region Inspiration
    /// <summary>
    /// Inspiration lookups use the same helpers as My Works, rooted at the inspiration folder
    /// instead.
    /// </summary>
    public FileInfo[] GetInspirationFilesByID(string drawingID)
    {
        return GetDrawingFiles(InspirationsRootFolder + "/" + drawingID);
    }

    public DirectoryInfo[] GetInspirationDirectoriesByID(string drawingID)
    {
        return GetDrawingDirectories(InspirationsRootFolder + "/" + drawingID);
    }

    public FileInfo GetInspirationXMLByID(string drawingID)
    {
        return GetDrawingXML(InspirationsRootFolder + "/" + drawingID);
    }

    public ArrayList GetInspirationPNGsByID(string drawingID)
    {
        return GetDrawingPNGs(InspirationsRootFolder + "/" + drawingID);
    }
    #endregion

    #region My Works
    /// <summary>
    /// My Works lookups resolve drawingID directly under the drawings root and pass the result to
    /// the shared helpers.
    /// </summary>
    public FileInfo[] GetDrawingFilesByID(string drawingID)
    {                
        return GetDrawingFiles(DrawingsRootFolder + "/" + drawingID);
    }            

    public DirectoryInfo[] GetDrawingDirectoriesByID(string drawingID)
    {        
        return GetDrawingDirectories(DrawingsRootFolder + "/" + drawingID);
    }

    public FileInfo GetDrawingXMLByID(string drawingID)
    {        
        return GetDrawingXML(DrawingsRootFolder + "/" + drawingID);
    }

    public ArrayList GetDrawingPNGsByID(string drawingID)
    {
        return GetDrawingPNGs(DrawingsRootFolder + "/" + drawingID);
    }
    #endregion

    /// <summary>
    /// Returns the folder's direct files, or null when the folder does not exist. An existing empty
    /// folder gives an empty array, so callers must handle both cases.
    /// </summary>
    public FileInfo[] GetDrawingFiles(string folderPath)
    {
        FileInfo[] info = null;

        DirectoryInfo dirInfo = new DirectoryInfo(folderPath);
        if (dirInfo.Exists)
        {
            info = dirInfo.GetFiles();
        }
        
        return info;
    }

    /// <summary>
    /// Same contract as GetDrawingFiles, but for direct subfolders: null for a missing folder, an
    /// empty array for none.
    /// </summary>
    public DirectoryInfo[] GetDrawingDirectories(string folderPath)
    {
        DirectoryInfo[] dirs = null;

        DirectoryInfo info = new DirectoryInfo(folderPath);
        if (info.Exists)
        {
            dirs = info.GetDirectories();
        }

        return dirs;
    }

    /// <summary>
    /// Finds drawing.xml by lowering each file name, so "Drawing.XML" also matches. Returns null
    /// for an empty path, a missing or empty folder, or no match.
    /// </summary>
    public FileInfo GetDrawingXML(string folderPath)
    {
        if (folderPath.Length == 0)
        {
            return null;
        }

        FileInfo[] infoArr = GetDrawingFiles(folderPath);

        if (infoArr == null || infoArr.Length == 0)
        {
            return null;
        }

        foreach (FileInfo info in infoArr)
        {
            if (info.Name.ToLower() == DRAWINGS_XML_FILENAME)
            {
                return info;                            
            }
        }
        return null;
    }

    /// <summary>
    /// Collects each file whose lowered extension is .png as a FileInfo, so .PNG counts too. Unlike
    /// GetDrawingFiles, it returns an empty list, never null, when the folder is missing.
    /// </summary>
    public ArrayList GetDrawingPNGs(string folderPath)
    {
        ArrayList images = new ArrayList();

        FileInfo[] infoArr = GetDrawingFiles(folderPath);
        if (infoArr == null)
        {
            return images;
        }

        foreach (FileInfo info in infoArr)
        {            
            if (info.Extension.ToLower() == ".png")
            {
                images.Add(info);                
            }            
        }

        return images;
    }

    /// <summary>
    /// Removes the creation folder named drawingID, with its contents, from under every image
    /// folder that has one. The length check matters: with an empty ID the path would be the image
    /// folder itself.
    /// </summary>
    public void DeleteDrawing(string drawingID)
    {
        foreach (string folder in DrawingsContentFolders)
            if (drawingID.Length > 0 && Directory.Exists(folder + "/" + drawingID)) Directory.Delete(folder + "/" + drawingID, true);
    }

	/// <summary>
	/// Saves the drawing xml.
	/// </summary>
	/// <returns>The drawing xml.</returns>
	/// <param name="xml">Xml.</param>
	/// <param name="imageId">Image identifier.</param>
	/// <param name="creationId">Creation identifier.</param>
    public string SaveDrawingXML(string xml, string imageId, string creationId)
    {
        // Target is drawings/imageId/creationId/drawing.xml. DirectoryInfo.Create also builds
        // missing parent folders, and any existing drawing.xml is overwritten.
        string folder = DrawingsRootFolder + "/" + imageId + "/" + creationId;


        DirectoryInfo dirInfo = new DirectoryInfo(folder);
        if (!dirInfo.Exists)
        {
            dirInfo.Create();
        }
        

        string path = folder + "/" + DRAWINGS_XML_FILENAME;        
        File.WriteAllText(path, xml, System.Text.Encoding.UTF8);

        return path;
    }
	/// <summary>
	/// Saves the drawing image.
	/// </summary>
	/// <returns>The drawing image.</returns>
	/// <param name="imgBytes">Image bytes.</param>
	/// <param name="imageId">Image identifier.</param>
	/// <param name="creationId">Creation identifier.</param>
    public string SaveDrawingImage(byte[] imgBytes, string imageId, string creationId)
    {
        // Example: imageId "cat" and creationId "42" write drawings/cat/42/cat_fill.png, replacing
        // any earlier file of that name.
        string folder = DrawingsRootFolder + "/" + imageId + "/" + creationId;

        DirectoryInfo dirInfo = new DirectoryInfo(folder);
        if (!dirInfo.Exists)
        {
            dirInfo.Create();
        }

        string name = imageId + "_fill.png";
        string path = folder + "/" + name;
        File.WriteAllBytes(path, imgBytes);

        return path;
    }

    /// <summary>
    /// Get Drawing Image 
    /// </summary>
    /// <param name="imageId"></param>
    /// <param name="folder"></param>
    /// <returns></returns>
    public string GetDrawingImage(string imageId, string folder)
	{
		// folder is the creation folder path. Backslashes are normalised so paths from
		// Directory.GetDirectories match the forward-slash style; an empty string means no such
		// file.
		string path = folder + "/" + imageId + "_fill.png";
		path = path.Replace ("\\", "/");
		if (File.Exists(path)) {
			return path;
		}
		return string.Empty;
	}

	/// <summary>
	/// Saves the sharing image.
	/// </summary>
	/// <returns>The sharing image.</returns>
	/// <param name="imgBytes">Image bytes.</param>
	/// <param name="imageId">Image identifier.</param>
	/// <param name="creationId">Creation identifier.</param>
    public string SaveSharingImage(byte[] imgBytes, string imageId, string creationId)
    {
        string folder = DrawingsRootFolder + "/" + imageId + "/" + creationId;

        DirectoryInfo dirInfo = new DirectoryInfo(folder);
        if (!dirInfo.Exists)
        {
            dirInfo.Create();
        }

        // The bytes are written as given, with no conversion, under the name imageId_sharing.jpg.
        string name = imageId + "_sharing.jpg";

        string path = folder + "/" + name;
        File.WriteAllBytes(path, imgBytes);

        return path;
    }

	/// <summary>
	/// Gets the sharing image.
	/// </summary>
	/// <returns>The sharing image.</returns>
	/// <param name="imageId">Image identifier.</param>
	/// <param name="folder">Folder.</param>
    public string GetSharingImage(string imageId, string folder)
    {
        string path = folder + "/" + imageId + "_sharing.jpg";
		path = path.Replace ("\\", "/");
		if (File.Exists(path)) {
			return path;
		}
		return string.Empty;
    }

    /// <summary>
    /// Builds the path from the two IDs rather than from a folder path, and does not normalise
    /// separators as GetSharingImage does.
    /// </summary>
    public string GetSharingImagePath(string imageId, string creationId)
    {
        string folder = DrawingsRootFolder + "/" + imageId + "/" + creationId;
        string path = folder + "/" + imageId + "_sharing.jpg";
        if (File.Exists(path))
        {
            return path;
        }
        return string.Empty;
    }

    public string SavePreviewImage(byte[] imgBytes, string imageId, string creationId)
    {
        string folder = DrawingsRootFolder + "/" + imageId + "/" + creationId;

        DirectoryInfo dirInfo = new DirectoryInfo(folder);
        if (!dirInfo.Exists)
        {
            dirInfo.Create();
        }

        // The preview is named with the bare imageId plus .png, which keeps it apart from the
        // _fill.png image in the same folder.
        string name = imageId + ".png";

        string path = folder + "/" + name;
        File.WriteAllBytes(path, imgBytes);

        return path;
    }

    //get Preview Image
    public string GetPreviewImage(string imageId, string folder)
    {
        string path = folder + "/" + imageId + ".png";
        path = path.Replace("\\", "/");
        if (File.Exists(path))
        {
            return path;
        }
        return string.Empty;
    }

    /// <summary>
    /// DateTime.Now converted to UTC file time: a decimal count of 100-nanosecond ticks. Calls that
    /// read the same clock value give the same name.
    /// </summary>
    public string GenerateUniqueName()
    {
        DateTime currentTime = DateTime.Now;
        string name = currentTime.ToFileTimeUtc().ToString();

        return name;
    }

    /// <summary>
    /// Due to a bug in WP8 miss-saving drawings, there may be empty folders
    /// </summary>
    /// <returns>array containing the viable creation folders</returns>
    public ArrayList SanitizeFolders()
    {
        // Walks every drawings/imageId/creationId folder and returns the paths of creation folders
        // holding at least one PNG. Image folders are kept even when all their creations are
        // removed.
        ArrayList arr = new ArrayList();
        string[] drawingFolders = DrawingsContentFolders;        

        foreach (string imageFolder in drawingFolders)
        foreach (string folder in Directory.GetDirectories(imageFolder))
        {
            ArrayList pngs = GetDrawingPNGs(folder);
            if (pngs.Count > 0)
            {
                arr.Add(folder);
            }
            else
            {                
                // A creation folder (drawings/imageId/creationId) holding no PNG is deleted
                // together with its contents.
                Directory.Delete(folder, true);
            }
        }
        
        return arr;        
    }
}
