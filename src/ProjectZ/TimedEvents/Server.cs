/*
 * Holds fixed JSON replies that UserEventRecordManager decodes in place of server responses, one
 * also carrying rewards.
 */
namespace Cynora.ProjectZ.TimedEvents
{
    public class Server
    {
        public const string OnlineUpdatedUserRecord = "{\"userRecord\": {\"userId\": \"21\", \"userName\": \"abc\", \"rank\": 234,\"trophies\": 455 }, \"rewards\": {\"cash\": 20, \"gold\": 40}}";
        public const string OnlineUserRecord = "{\"userRecord\": {\"userId\": \"21\", \"userName\": \"abc\", \"rank\": 234,\"trophies\": 455 }}";
    }
}
