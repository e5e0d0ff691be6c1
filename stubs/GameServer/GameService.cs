// Stand-in for the game's server: hxh.php's commands. A request is the DATA field in the game's own
// encoding (DataTransmuter), holding the command (Constants.Networks.Protocols) and its fields; the
// reply is one line in the same encoding, {cmd, data} or, for a failure, {cmd, Request: error code}.
// Each command is answered from what the client sent and from the state kept in memory.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Constants.Networks;

namespace GameServer
{
    /// <summary> Result codes of failed replies (the client reads them under "Request"). </summary>
    public enum ServerError
    {
        UnknownCommand = 9001,
        BadRequest = 9002,
        NotLoggedIn = 9003,
        NameRefused = 9004,
        NoSuchCharacter = 9005,
        NoSuchClass = 9006,
    }

    public sealed class CommandError : Exception
    {
        public readonly ServerError Code;
        public CommandError(ServerError code, string message) : base(message) { Code = code; }
    }

    /// <summary> One decoded request. </summary>
    public sealed class Request
    {
        public int Command;
        public Dictionary<string, object> Fields;
        public Session Session;

        public bool Has(string key) => Fields.ContainsKey(key);
        public int Int(string key) => Has(key) ? Convert.ToInt32(Fields[key]) : throw new CommandError(ServerError.BadRequest, "no " + key);
        public string Text(string key) => Has(key) ? Convert.ToString(Fields[key]) : throw new CommandError(ServerError.BadRequest, "no " + key);
        public Session LoggedIn => Session ?? throw new CommandError(ServerError.NotLoggedIn, "not logged in");
    }

    public sealed partial class GameService
    {
        public const string ResultField = "Request"; // NetworkManager.ResultField
        public const string LinkField = "c";         // ProtocolData.LinkField

        readonly ServerSettings _settings;
        readonly GameState _state;
        readonly System.Data.DataSet _tables;
        readonly TextWriter _log;
        readonly Dictionary<int, Func<Request, object>> _handlers = new Dictionary<int, Func<Request, object>>();

        public GameService(ServerSettings settings, GameState state, System.Data.DataSet tables, TextWriter log)
        {
            _settings = settings;
            _state = state;
            _tables = tables;
            _log = log;
            AddStartCommands();
            AddVillageCommands();
            AddQuestCommands();
            AddInventoryCommands();
            AddRunesCommands();
            AddSocialCommands();
            AddStageCommands();
            AddStaminaCommands();
            AddStageAchieveCommands();
            AddAccountCommands();
            AddShopCommands();
            AddModeCommands();
            AddAsyncPvpCommands();
            AddTutorialCommands();
            AddEquipCommands();
            AddInstantCommands();
            AddPartyCommands();
            AddPetGrowCommands();
            AddExtractAllCommands();
            AddClearCardCommands();
            AddDailyShopCommands();
            AddCostumeCommands();
            AddAttendanceCommands();
            AddPvpCommands();
            AddDailyDungeonCommands();
        }

        void On<TCommand>(TCommand command, Func<Request, object> handler) where TCommand : Enum
            => _handlers[Convert.ToInt32(command)] = handler;

        /// <summary> Answers one DATA field; cheat is true for the cheat URL, which is not served. </summary>
        public string Handle(string encoded, bool cheat)
        {
            Dictionary<string, object> fields = DataTransmuter.Decrypt(encoded);
            int command = fields.ContainsKey(ProtocolKey.Command) ? Convert.ToInt32(fields[ProtocolKey.Command]) : 0;
            var reply = new Dictionary<string, object> { [ProtocolKey.Command] = command };
            try
            {
                if (fields.Count == 0)
                    throw new CommandError(ServerError.BadRequest, "unreadable DATA");
                if (cheat || !_handlers.TryGetValue(command, out var handler))
                    throw new CommandError(ServerError.UnknownCommand, "unknown command");
                var request = new Request
                {
                    Command = command, Fields = fields,
                    // A request reaches a session only through the link the login handed out.
                    Session = fields.ContainsKey(LinkField) ? _state.SessionOf(Convert.ToInt32(fields[LinkField])) : null,
                };
                string status = StatusText(request.Session);
                reply[ProtocolKey.DataField] = handler(request);
                AddStatusUpdate(reply, request.Session, status);
                _log.WriteLine("game server: " + Name(command) + " " + DataTransmuter.GetLogString(fields) + " -> ok");
            }
            catch (Exception e) when (e is CommandError || e is FormatException || e is InvalidCastException || e is OverflowException)
            {
                ServerError code = e is CommandError error ? error.Code : ServerError.BadRequest;
                reply[ResultField] = (int)code;
                _log.WriteLine("game server: " + Name(command) + " " + DataTransmuter.GetLogString(fields) + " -> error " + code + ": " + e.Message);
            }
            return DataTransmuter.Encrypt(reply);
        }

        /// <summary> The command's enum name, as the game's enums name it. </summary>
        static string Name(int command)
        {
            foreach (Type type in typeof(Protocols).GetNestedTypes())
                if (type.IsEnum && Enum.IsDefined(type, command))
                    return type.Name + "." + Enum.GetName(type, command);
            return command.ToString();
        }

        static Dictionary<string, object> Map(params object[] keyValues)
        {
            var map = new Dictionary<string, object>();
            for (int i = 0; i + 1 < keyValues.Length; i += 2) map[(string)keyValues[i]] = keyValues[i + 1];
            return map;
        }

        static ArrayList List(params object[] items) => new ArrayList(items);

        /// <summary> The character logged in with the request's session. </summary>
        GameCharacter PlayingCharacter(Request r) => _state.Character(Playing(r).CharacterSeq);

        /// <summary> The character's level: table 31 cha_level of its level code. </summary>
        int Level(GameCharacter c) => Int(_tables.Tables["31"].Rows.Find(c.LevelCode), "cha_level");

        /// <summary> The rows of a table; none where the table is not shipped. </summary>
        IEnumerable<System.Data.DataRow> Rows(string table)
            => _tables.Tables[table]?.Rows.Cast<System.Data.DataRow>() ?? Enumerable.Empty<System.Data.DataRow>();

        /// <summary> A GameDefines setting (table 80) value; 0 where the row or its value is absent. </summary>
        float Setting(int code)
            => _tables.Tables["80"]?.Rows.Find(code) is System.Data.DataRow row && !(row["value"] is DBNull) ? Convert.ToSingle(row["value"]) : 0f;

        /// <summary> A table cell as a number; 0 where the column or the value is absent. </summary>
        static int Int(System.Data.DataRow row, string column)
            => row.Table.Columns.Contains(column) && !(row[column] is DBNull) ? Convert.ToInt32(row[column]) : 0;

        string OwnUrl(string path) => "http://127.0.0.1:" + _settings.Port + "/" + path;
    }
}
