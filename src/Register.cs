/*
 * Bulk account setup for testing: Init stores the last used server id in PlayerPrefs, reads one
 * name per line from a text file and then, for each of the first count names, sends a login
 * request whose callback asks to create a character of a randomly chosen class.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;
using System.Text;

public class Register : MonoBehaviour
{


    /// <summary>
    /// Number of names to use; it must not exceed the number of lines read, or TryRegister logs an
    /// error and sends nothing.
    /// </summary>
    public int count;

    GameObject go;
    private List<string> names = new List<string>();
    private int[] classCodes = new int[] { 300000001, 300000002, 300000003, 300000004 };

    public void Init()
    {
        // With no previous login, server id 0 is stored instead.
        if (ServerListManager.Instance.LastLoginInfo == null)
        {
            PlayerPrefs.SetInt("selectServerId", 0);
        }
        else
        {
            PlayerPrefs.SetInt("selectServerId", (int)ServerListManager.Instance.LastLoginInfo.server_id);
        }
        string path = @"Assets/Resources/name.txt";
        Load(path);

        TryRegister();
    }

    /// <summary>
    /// Appends each line trimmed, so a blank line yields an empty name; calling Load again appends
    /// the file a second time rather than replacing names.
    /// </summary>
    void Load(string fileName)
    {
        var sr = new StreamReader(fileName, Encoding.UTF8);
        using (sr)
        {
            while (true)
            {
                string line = sr.ReadLine();
                if (line == null)
                    break;
                names.Add(line.Trim());
            }
        }

    }

    private void TryRegister()
    {
        if (count > names.Count)
        {
            Debug.LogError("fatal: count is greater than names count");
            return;
        }

        // One generator shared by every callback, created once before the loop.
        System.Random rand = new System.Random();
        for (int i = 0; i < count; ++i)
        {
            // name is declared inside the loop body, so each login callback captures its own name
            // rather than the last one.
            String name = names[i];
            ProtocolManager.Instance.userProtocol.RequestLogin(name,
                (bool isSuccess) =>
                {
                    // Next(0, 4) returns 0 to 3, one index into the four class codes.
                    int randIndex = rand.Next(0, 4);
                    int classCode = classCodes[randIndex];
                    ProtocolManager.Instance.characterProtocol.RequestCreateCharacter(classCode, name, 
                        (bool result) => 
                        {

                        }
                    );
                }
            );

        }


    }
}
