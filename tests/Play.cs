using System;
using System.IO;
using UnityEngine;

/// <summary>Starts a scene of the build list the way the start does, with progress kept in a fresh file.</summary>
static class Play
{
    public static Game Start(int scene, TextWriter output = null)
    {
        PlayerPrefs.file = Path.Combine(AppContext.BaseDirectory, "TestPrefs.txt");
        File.Delete(PlayerPrefs.file);
        return new Game(scene, output ?? TextWriter.Null);
    }

    public static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    public static PlayerControl Player => Find<PlayerControl>("Player");
    public static GameManager GM => GameManager.GM;
    public static Vector3 CameraPosition => GameObject.Find("Main Camera").transform.position;

    public static void Put(string name, float x, float y) => GameObject.Find(name).transform.position = new Vector3(x, y, 0);
}
