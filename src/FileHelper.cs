/*
 * Reads, writes and deletes one text file. The full path is fixed in the constructor: the given
 * folder plus the file name, or else the app's persistent data folder, with the temporary cache
 * folder used when that is empty.
 */
using UnityEngine;
using System.IO;

public class FileHelper
{
	
	private string fileName;
	
	private string filePath;
	
	public FileHelper(string fileName, string path = null)
	{
		this.fileName = fileName;
		
		if (path == null) {
			filePath = GetFilePath () + "/" + fileName;
		} else {
			filePath = path + "/" + fileName;
		}
	}
	private string GetFilePath (){
		
		string persistentDataPath = Application.persistentDataPath;
		if (string.IsNullOrEmpty (persistentDataPath)) {
			
			persistentDataPath = Application.temporaryCachePath;
		}
		return persistentDataPath;
	}
	
	public void Save(string data)
	{
		// FileMode.Create truncates an existing file, so each save replaces the whole contents.
		using (FileStream stream = new FileStream(filePath, FileMode.Create))
		{
			using (StreamWriter streamWriter = new StreamWriter(stream))
			{
				streamWriter.Write(data);
			}
		}
	}
	
	public string Load()
	{
		
		// Stays null when the file is absent, so callers must handle a null result.
		string data = null;
		if (File.Exists(filePath))
		{
			using (FileStream stream = new FileStream(filePath, FileMode.Open))
			{
				using (StreamReader streamReader = new StreamReader(stream))
				{
					data = streamReader.ReadToEnd();
				}
			}
		}
		
		return data;
	}
	
	public void Delete()
	{
		File.Delete (filePath);
	}
}
