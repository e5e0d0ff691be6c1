/*
 * Runs a TCP client that sends each message as an 8-byte header (payload length, then a sequence
 * number) followed by a zero-terminated UTF-8 string. It reads incoming frames with the same
 * header shape by polling the socket in Update. Connect starts an asynchronous connect, and Update
 * promotes the state to CONNECTED once the socket reports connected. Update reads the header
 * fields and then the payload only when enough bytes are buffered, and hands each payload with its
 * sequence to NetworkManager.instance. A lost connection or an out-of-range length closes the
 * socket and starts the ReConnectSocket retry loop.
 */
using UnityEngine;
using System.Collections;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System;

[RequireComponent(typeof(NetworkManager))]
public class NetSocketClient : MonoBehaviour {

    /// <summary>
    /// 消息头部包的字歌数
    /// </summary>
    private static readonly int messageHeadLen = 8;//int + int

    #region 正在连接中
    /// <summary>
    /// 连接中
    /// </summary>
    public delegate void OnConectedHandler();
    public event OnConectedHandler OnConected;
    #endregion
    /// <summary>
    /// SocketServer Host
    /// </summary>
    private string host;

    /// <summary>
    /// SocketServer Port
    /// </summary>
    private int port;
    /// <summary>
    /// 发送缓冲区
    /// </summary>
    private byte[] sendBuffer = new byte[102400];
    /// <summary>
    /// 接收缓冲区
    /// </summary>
    private byte[] recvBuffer = new byte[102400];

    /// <summary>
    /// Payload length from a header read on an earlier frame; 0 means the next header still has to
    /// be read. It is kept across Update calls so a payload that has not fully arrived is read
    /// later without re-reading its header.
    /// </summary>
    private int currentPackageLength = 0;

    /// <summary>
    /// Four-byte scratch buffer that each Int32 header field is received into before BitConverter
    /// turns it into an int.
    /// </summary>
    private byte[] unsignedShort = new byte[4];

    private BinaryWriter sender;

    /// <summary>
    /// 接收的消息序号
    /// </summary>
    private int responseSequence = 0;
    #region Socket
    /// <summary>
    /// 服务端Socket
    /// </summary>
    private Socket clientSocket;
    /// <summary>
    /// 异步Socket回调
    /// </summary>
    private AsyncCallback callBack;

    /// <summary>
    /// Update moves this from CONNECTING to CONNECTED once the socket reports connected, and
    /// DisposeConnect sets it to CLOSE; ReConnectSocket checks it to decide whether to try again.
    /// </summary>
    public SocketState state;
    #endregion



    public void Awake()
    {
        // The stream wraps the fixed sendBuffer array, so every frame is built in place there, and
        // a write past its 102400 bytes throws instead of growing the stream.
        sender = new BinaryWriter(new MemoryStream(sendBuffer));
    }


    #region 连接
    /// <summary>
    /// 连接Socket服务端
    /// </summary>
    /// <param name="_host">主机</param>
    /// <param name="_port">端口</param>
    public void Connect(string _host, int _port, int reconnectCount, string endian)
    {
        host = _host;
        port = _port;

        //创建SocketClient        
        clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

        //定义IP地址与端口
        IPAddress ip = IPAddress.Parse(host);
        IPEndPoint ipEndPoint = new IPEndPoint(ip, port);
        callBack = new AsyncCallback(SocketConnectAsyncCallback);       

        // The connect completes in the background and the callback reads no result; Update detects
        // success by polling clientSocket.Connected.
        clientSocket.BeginConnect(ipEndPoint, callBack, clientSocket);
        clientSocket.ReceiveBufferSize = 1024 * 1000;

        //修改状态为：连接中
        state = SocketState.CONNECTING;

    }


    private void SocketConnectAsyncCallback(IAsyncResult asyncConnect)
    {
    }
    /// <summary>
    /// 关闭连接
    /// </summary>
    public void DisposeConnect()
    {
        if (clientSocket != null)
        {
            if (clientSocket.Connected)
                clientSocket.Shutdown(SocketShutdown.Both);
            clientSocket.Close();
            state = SocketState.CLOSE;
        }
        clientSocket = null;
        callBack = null;
        // Set again here so the state is CLOSE even when there was no socket to close.
        state = SocketState.CLOSE;
    }
    #endregion
    #region 接收数据
    public void Update()
    {
        if (clientSocket == null)
            return;

        // A successful connection is only noticed here, on the first frame after the socket
        // reports Connected.
        if (state == SocketState.CONNECTING && clientSocket.Connected == true)
        {
            state = SocketState.CONNECTED;
            UILoadingIndicator.Hide();
        }
        else if (state == SocketState.CONNECTED && clientSocket.Connected)
        {
            if (clientSocket.Available > 0)//Socket.Available:返回的字节数已经被传递到网络设备的缓冲区
            {
                // With no header pending and fewer than 8 bytes waiting, nothing is consumed and
                // the bytes are left for a later frame; the error log marks that case.
                if (currentPackageLength == 0 && clientSocket.Available < messageHeadLen)
                {
                    Debug.LogError("[KG_Socket.onRecvPackage]Receive a buffer:Size < " + messageHeadLen);
                    return;
                }
                //获取实际包长
                if (currentPackageLength == 0)
                {
                    // BitConverter uses the machine's byte order, so the peer must send this int
                    // in the same order. The value counts payload bytes only, without the 8-byte
                    // header.
                    clientSocket.Receive(unsignedShort);
                    currentPackageLength = BitConverter.ToInt32(unsignedShort, 0);
                }

                //获取响应序号
                if (responseSequence == 0)
                {
                    // Unpack resets responseSequence to 0 after each dispatch, so the second
                    // header field is read once per frame.
                    clientSocket.Receive(unsignedShort);
                    responseSequence = BitConverter.ToInt32(unsignedShort, 0);
                }


                int packageDataLength = currentPackageLength;

                if (packageDataLength <= 0)
                {
                    Debug.LogError("packageDataLength <= 0");
                }

                // A length below zero or above recvBuffer's 102400 bytes cannot be read into the
                // buffer, so the pending header state is cleared and the connection is dropped and
                // retried instead of reading from an unknown position in the stream.
                if (packageDataLength < 0 || packageDataLength > recvBuffer.Length)
                {
                    Debug.LogError("packageDataLength out of range: " + packageDataLength);
                    currentPackageLength = 0;
                    responseSequence = 0;
                    DisposeConnect();
                    StartCoroutine(ReConnectSocket());
                    return;
                }

                // Nothing is read until the whole payload is buffered, and the header values stay
                // in their fields so a later frame resumes at this check. Example: length 500 with
                // 300 bytes available returns now, and the payload is read once 500 are available.
                if (packageDataLength > clientSocket.Available)
                {//不够一个包长
                    return;
                }
                // Cleared before receiving so the next frame starts by reading a fresh header.
                currentPackageLength = 0;


                //SocketFlags:按位组合标志
                int nRecvSize = clientSocket.Receive(recvBuffer, packageDataLength, SocketFlags.None);

                if (nRecvSize != packageDataLength)
                {
                    Debug.LogError("nRecvSize != packageDataLength");
                }
                // recvBuffer is reused for every frame, so HandlerMessage must finish with it
                // before the next Update receives into it.
                if (nRecvSize > 0)
                {
                    HandlerMessage(recvBuffer, nRecvSize);
                }
            }
        }
        else if (state == SocketState.CONNECTED)
        {
            if (clientSocket == null || !clientSocket.Connected)
            {
                state = SocketState.CLOSE;

                DisposeConnect();
                // DisposeConnect nulls clientSocket, so Update returns early until ReConnectSocket
                // creates a new socket two seconds later.
                StartCoroutine(ReConnectSocket());
            }
        }


    }
    /// <summary>
    /// 尝试连接
    /// </summary>
    /// <returns></returns>
    private IEnumerator ReConnectSocket()
    {
        // Each run ends at once if a connection exists. Otherwise it waits two seconds, replaces
        // the socket, begins a new connect, sets CONNECTING and starts another run. That next run
        // waits two more seconds and, if the socket is still not connected, abandons the pending
        // attempt and starts over, so attempts repeat about every two seconds until Connected is
        // true.
        if (state == SocketState.CONNECTED || (clientSocket != null && clientSocket.Connected))
        {
            StopCoroutine(ReConnectSocket());
        }
        else
        {
            yield return new WaitForSeconds(2);

            if (clientSocket == null)
            {
                clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            }
            if (clientSocket != null && clientSocket.Connected)
            {
                StopCoroutine(ReConnectSocket());
            }
            else
            {
                //定义IP地址与端口
                IPAddress ipAddress = IPAddress.Parse(host);
                IPEndPoint ipEndPoint = new IPEndPoint(ipAddress, port);

                if (callBack == null)
                {
                    callBack = new AsyncCallback(SocketConnectAsyncCallback);
                }

                // Any existing socket, including one just created above, is closed and replaced,
                // so each attempt uses a socket that has never connected.
                clientSocket.Close();
                clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                clientSocket.BeginConnect(ipEndPoint, callBack, clientSocket);
                clientSocket.ReceiveBufferSize = 1024 * 1000; //지정 하지 않으면 8Kbyte.  패킷을 더 큰거 보내면 WSAEMSGSIZE 예외처리가 난다.

                //修改状态为：连接中
                state = SocketState.CONNECTING;

                StartCoroutine(ReConnectSocket());
            }
        }
    }
    #region 实际只有2层结构

    private void HandlerMessage(byte[] recvBuffer, int nRecvSize)
    {
        // The stream spans the whole 102400-byte buffer, so the bound on nRecvSize, not the stream
        // length, keeps reading inside the current payload.
        MemoryStream memoryStream = new MemoryStream(recvBuffer);
        BinaryReader reader = new BinaryReader(memoryStream);
        while (memoryStream.Position != memoryStream.Length && memoryStream.Position < nRecvSize)
        {
            // Unpack passes nRecvSize to ReadString, which reads that many bytes in one call, so
            // for a positive nRecvSize the loop body runs once per received frame.
            Unpack(reader, nRecvSize);
        }
    }

    #endregion
    #endregion

    #region 发送数据


    /// <summary>
    /// 发送数据
    /// </summary>
    /// <param name="data">待发送数据</param>
    public void SendMessage(Dictionary<string, object> data, int sequence)
    {
        string dataStr = DataTransmuter.Encrypt(data);
        // The check counts characters, not encoded bytes.
        if (dataStr.Length <= 0 || dataStr.Length >= 102400)
        {
            Debug.LogError("消息长度有错误");
            return;
        }
        // Every send rebuilds its frame from offset 0 of sendBuffer, overwriting the previous
        // frame.
        long seek = sender.Seek(0, SeekOrigin.Begin);
        sender.Write(0);//前四个字节先填0,留着计算总的数据长度
        sender.Write(sequence);//网络消息的序列号
        Pack(sender, dataStr);
        long endSeek = sender.Seek(0, SeekOrigin.Current);
        long length = endSeek - seek;
        sender.Seek(0, SeekOrigin.Begin);
        // Goes back over the zero placeholder to store the payload length without the header.
        // Example: for "abc", Pack writes 3 bytes and a 0 terminator, so length is 8 + 4 = 12 and
        // the field becomes 4.
        sender.Write((Int32)(length - messageHeadLen));
        sender.Seek((Int32)length, SeekOrigin.Current);
        sender.Flush();
        // Sends only this frame's bytes, synchronously, on the socket opened by Connect or
        // ReConnectSocket.
        clientSocket.Send(sendBuffer, (Int32)length, SocketFlags.None);
    }

    #region //每次包结构长度是不一样,且很小,所以有只有2层结构
    private void Pack(BinaryWriter writer, System.String dataString)
    {
        // Passes the character count as the length, so WriteString takes its non-zero branch.
        WriteString(writer, dataString, dataString.Length);
    }

    private void WriteString(BinaryWriter bytes, string src, int length)
    {
        byte[] encodeArry = Encoding.GetEncoding("UTF-8").GetBytes(src);

        long startByte = 0;
        long endByte = 0;
        // With length 0, the string is preceded by an Int16 that holds the byte count including
        // the terminator; it is written as 0 first and patched once the size is known.
        if (length == 0)
        {
            bytes.Write((Int16)0);
            startByte = bytes.Seek(0, SeekOrigin.Current);
            bytes.Write(encodeArry);//int8不消耗长度
            bytes.Write((Byte)0);
            endByte = bytes.Seek(0, SeekOrigin.Current);
            length = (Int32)(endByte - startByte);
            bytes.Seek(-length - 2, SeekOrigin.Current);
            bytes.Write((Int16)(length));
            bytes.Seek(length, SeekOrigin.Current);
        }
        else
        {
            startByte = bytes.Seek(0, SeekOrigin.Current);
            // Writes the smaller of the encoded byte count and the given length. Example: "abc"
            // with length 3 writes 3 bytes, then the 0 terminator.
            int useIndex = encodeArry.Count() > length ? length : encodeArry.Count();

            bytes.Write(Encoding.GetEncoding("UTF-8").GetBytes(src), 0, useIndex);							//方便做模块化
            bytes.Write((Byte)0);																		//方便做模块
            endByte = bytes.Seek(0, SeekOrigin.Current);
            // If the written bytes plus terminator are shorter than length, the writer skips ahead
            // so the string field takes length bytes.
            if (endByte - startByte < length)
            {
                bytes.Seek((Int32)(length - endByte + startByte), SeekOrigin.Current);
            }
        }
    }
    private void Unpack(BinaryReader buffer, int length)
    {
        // The sequence read from the header is passed along with the text, then cleared so Update
        // reads the next frame's sequence.
        string strmsg = ReadString(buffer, length);
        NetworkManager.instance.ReceiveDataFormTcp(strmsg, responseSequence);
        responseSequence = 0;
    }

    private string ReadString(BinaryReader bytes, int length)
    {
        if (length == 0)
        {
            // Length 0 means an Int16 count precedes the bytes; Update calls HandlerMessage only
            // with a positive nRecvSize, so that path is not taken from Unpack.
            length = bytes.ReadInt16();
        }
        byte[] rd = bytes.ReadBytes(length);
        string destr = Encoding.ASCII.GetString(rd, 0, length);
        return destr;
    }

    #endregion
    #endregion
    #region 静态方法

    public static NetSocketClient NewInstance(string name)
    {
        GameObject go = new GameObject(name);
        // The GameObject is hidden and survives scene loads, and RequireComponent makes Unity add
        // NetworkManager to it along with this component.
        go.hideFlags = HideFlags.HideAndDontSave;
        DontDestroyOnLoad(go);
        NetSocketClient reVal = go.AddComponent<NetSocketClient>();
        return reVal;
    }

    #endregion
}
