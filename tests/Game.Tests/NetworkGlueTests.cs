/*
 * Sends a login inform request from the game to a local HttpListener and checks the round trip.
 * The test points the game at a free port with two keys. RequestLoginInform starts ServeOne
 * waiting, sends the request, then runs the game loop until the callback has a value. ServeOne
 * decodes the DATA field with the same keys and answers with one encoded reply line. A plain reply
 * gives true; a reply carrying the result field gives false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Constants.Networks;
using Xunit;

// A request of the game's protocols goes to the setting's server as the DATA field in the
// DataTransmuter encoding; the reply line fires the protocol's callback, false for a failed reply.
public class NetworkGlueTests
{
    const string AKey = "QWERTYUIOPASDFGHJKLZXCVBNM";
    const string BKey = "MNBVCXZLKJHGFDSAPOIUYTREWQ";

    /// <summary> Answers one hxh.php post with reply; returns the decoded request. </summary>
    static async Task<Dictionary<string, object>> ServeOne(HttpListener listener, Dictionary<string, object> reply)
    {
        HttpListenerContext context = await listener.GetContextAsync();
        string body = new StreamReader(context.Request.InputStream).ReadToEnd();
        Assert.EndsWith("/hxh.php", context.Request.Url.AbsolutePath);
        string data = null;
        // The body is form-encoded, so '+' becomes a space before unescaping; if no DATA pair is
        // present, data stays null.
        foreach (string pair in body.Split('&'))
            if (pair.StartsWith(WebConstant.dataField + "=")) data = Uri.UnescapeDataString(pair.Substring(WebConstant.dataField.Length + 1).Replace('+', ' '));
        // Read with the setting's keys: a request encoded with any other keys decodes to nothing.
        DataTransmuter.SetAKey(AKey);
        DataTransmuter.SetBKey(BKey);
        Dictionary<string, object> request = DataTransmuter.Decrypt(data);
        // The reply is one encoded line ending in a newline.
        byte[] line = Encoding.ASCII.GetBytes(DataTransmuter.Encrypt(reply) + "\n");
        context.Response.OutputStream.Write(line, 0, line.Length);
        context.Response.Close();
        return request;
    }

    static bool? RequestLoginInform(HttpListener listener, Dictionary<string, object> reply, out Dictionary<string, object> request)
    {
        // ServeOne is already waiting before the request goes out; its result is read only after
        // the callback has fired.
        Task<Dictionary<string, object>> served = ServeOne(listener, reply);
        bool? result = null;
        ProtocolManager.Instance.userProtocol.RequestLoginInform("someone", 0, ok => result = ok);
        GameLoop.RunUntil(() => result.HasValue);
        request = served.Result;
        return result;
    }

    [Fact]
    public void LoginInform_ReachesServerEncoded_ReplyFiresCallback_ErrorReplyGivesFalse()
    {
        int port = GameLoop.FreePort();
        GameLoop.PointGameAt(port, AKey, BKey);
        using var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();

        bool? ok = RequestLoginInform(listener, new Dictionary<string, object>
        {
            [ProtocolKey.Command] = (int)Protocols.User.UserInfo,
            [ProtocolKey.DataField] = new Dictionary<string, object> { [ProtocolKey.ZenvalorID] = "user1", ["server_list"] = new System.Collections.ArrayList() },
        }, out var request);
        Assert.Equal((int)Protocols.User.UserInfo, Convert.ToInt32(request[ProtocolKey.Command]));
        // The request carries a uid field besides the command.
        Assert.True(request.ContainsKey("uid"));
        Assert.True(ok);

        // The same listener serves the second round; the result field 9001 makes the callback
        // report false.
        bool? failed = RequestLoginInform(listener, new Dictionary<string, object>
        {
            [ProtocolKey.Command] = (int)Protocols.User.UserInfo,
            [NetworkManager.ResultField] = 9001,
        }, out _);
        Assert.False(failed);
    }
}
