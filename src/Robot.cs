/*
 * Test driver that opens count separate ProudNetClient connections to one server, each set up in
 * the SetRMI, SetAttach, Connect order, and keeps them in a list. On each frame in which a
 * GameObject named ChannelNetClient exists, it sends a register request from every client.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System;

public class Robot : MonoBehaviour
{

    /// <summary>
    /// Filled by Init; Update indexes it from 0 to count minus 1.
    /// </summary>
    private List<ProudNetClient> clients = new List<ProudNetClient>();
    public int count = 2;
    public string ip = "203.0.113.10";
    public int port = 33282;
    GameObject go;
    private List<string> names = new List<string>();
    private int[] classCodes = new int[] { 300000001, 300000002, 300000003, 300000004 };
    public void Init()
    {
        string path = @"Assets/Resources/name.txt";
        // names is read but only kept in the list.
        Load(path);
        for (int i = 0; i < count; ++i)
        {
            // Convert.ToUInt16 throws OverflowException if port lies outside 0 to 65535.
            ProudNetClient client = new ProudNetClient(ip, Convert.ToUInt16(port));
            client.SetRMI();
            client.SetAttach();
            client.Connect();
            // Issued right after Connect; RequestRegisterInfo sends nothing unless the server
            // connection is already up.
            client.RequestRegisterInfo(100000185, "robot_a");
            clients.Add(client);
        }
    }

    /// <summary>
    /// GameObject.Find runs on every frame, and while the object exists each client sends a
    /// register request on every frame.
    /// </summary>
    private void Update()
    {
        go = GameObject.Find("ChannelNetClient");
        if(go != null)
        {
            for (int i = 0; i < count; ++i)
            {
                clients[i].RequestRegisterInfo(100000035, "robot_b");
            }
        }
            
    }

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
}
