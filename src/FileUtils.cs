/*
 * Reads and writes whole text files and reports outcomes through events rather than return values.
 * Each method raises its event synchronously before returning, and if no handler is attached the
 * outcome is not reported.
 */
using UnityEngine;
using System.IO;
using System;

public class FileUtils {

	public delegate void OnSuccessFileLoaded(string data);
	public event OnSuccessFileLoaded onSuccessFileLoaded;

	public delegate void OnFailFileLoaded(string error);
	public event  OnFailFileLoaded onFailFileLoaded;

	public delegate void OnSuccessFileWrite();
	public event OnSuccessFileWrite onSuccessFileWrite;

	private static FileUtils root;
	public FileUtils () {
		root = this;
	}
	public static FileUtils instance {
		get {
			if (root == null) {
				root = new FileUtils ();
			}
			return root;
		}
	}

	/*  Text File Data Read to String*/
	public void getTextFileDataToString(string filePath){
		// A missing file raises onFailFileLoaded and returns without reading.
		if (!File.Exists (filePath)) {
			if( onFailFileLoaded != null )
				onFailFileLoaded ("Can't open file on Assets/Resources/" + filePath);
			return;
		}

		FileStream       fileStream = new FileStream (filePath, FileMode.Open);
		TextReader       textReader = new StreamReader(fileStream);
		string           data;
		// The finally block closes both streams even if reading throws; the exception then
		// propagates and no success event is raised.
		try {
			data = textReader.ReadToEnd();
		} finally {
			textReader.Close();
			fileStream  .Close();
		}

		if( onSuccessFileLoaded != null )
			onSuccessFileLoaded (data);
	}


	/* Text File Data Write from String*/
	public void createFile(string filePath, string contents){
		// An existing file is deleted first, so contents fully replace it.
		if( File.Exists(filePath) )
			File.Delete (filePath);

		FileStream       fileStream = new FileStream (filePath, FileMode.Create);
		TextWriter       textWriter = new StreamWriter(fileStream);

		try {
			textWriter.Write(contents);
		} finally {
			textWriter.Close();
			fileStream  .Close();
		}

		if( onSuccessFileWrite != null )
			onSuccessFileWrite ();
	}

}
