/*
 * Reads and writes JSON-serialized objects as text files in Unity's StreamingAssets folder, and
 * both methods build their paths through the shared FilePath helper.
 */
using UnityEngine;
using System.IO;	

public static class FileTools 
{
    public static T ReadFile<T>(string fileName)
    {
        string filePath = FilePath(fileName);
        Debug.Log("filePath:" + filePath);
		if(!File.Exists(filePath))
        {
            Debug.LogError("没有找到文件：" + filePath);
            // A missing file is logged and returns default(T), which is null for class types, so
            // callers must check the result.
            return default(T);
        }
        string jsonStr = File.ReadAllText(filePath);
        T jsonData = JsonUtility.FromJson<T>(jsonStr);
        return jsonData;
    }
	
	//写入文件
	public static void WriteFile(string fileName, object jsonData)
	{
		string filePath = FilePath(fileName);
		if(!File.Exists(filePath)){
			File.Create(filePath).Dispose();
		}
		// The second argument pretty-prints the JSON with indentation.
		string jsonStr = JsonUtility.ToJson(jsonData, true);
		File.WriteAllText(filePath, jsonStr);
	}

    //获取指定文件的路径
    private static string FilePath(string fileName)
    {
        return Application.streamingAssetsPath + "/" + fileName;
    }
}
