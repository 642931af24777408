/*
 * Each test drives IM commands through a BridgePage, logging in a fresh random account so that
 * conversations, messages and groups start empty. Requests go out with page.Send, which returns an
 * sn. Reply then waits in the page's message log for the answer carrying the same command name and
 * sn, and unwraps args.data; Inner goes one level further, into serviceResult.InnerData.
 * Conversation lists are answered with an empty sn and share their name with change pushes, so
 * ConversationList polls for the first matching list instead. Incoming traffic is simulated with
 * ImInbox.Send. Dispose uninitialises the SDK, so every constructor finds it logged out and
 * initialises it again.
 */
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.TIMSdk;
using Galvivel.Windows.TIMSdk.EventHelper;
using Galvivel.Windows.TIMSdk.GalvivelModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Xunit;

namespace Galvivel.Windows.Tests
{
    /// <summary>
    /// 页面经桥接调用 IM 命令：命令交给 IM SDK 替身（stubs/imsdk），结果由 TimNoticeH5Handler 异步回给页面，带原命令名与 sn
    /// </summary>
    public class BridgeImTests : IDisposable
    {
        // 每个测试一个新账号：会话、消息与群都从空开始
        private readonly string self = "doctor-" + Guid.NewGuid().ToString("n").Substring(0, 8);
        /// <summary>
        /// Process-wide singleton, so SDK login state carries over from one test class to the next.
        /// </summary>
        private readonly TImSdkService im = TImSdkService.GetInstance;
        private readonly BridgePage page;

        /// <summary>
        /// The order matters: services are configured first, the SDK is initialised only when it is
        /// not already logged in, and the page is created only after login has succeeded.
        /// </summary>
        public BridgeImTests()
        {
            // Returns the shared configuration; it is called here only for its side effects.
            TestConfig.Services();
            // A status of 1 is treated as already logged in, so initialisation is skipped; after
            // the previous test's Dispose the status differs and the SDK is initialised again.
            if (NativeTIm.TIMGetLoginStatus() != 1)
            {
                Assert.Equal(0, im.InitTImSdk(1400000001).Code);
            }
            // The SDK reports login on its own callback, so the result is handed over through a
            // blocking collection that the test thread can wait on.
            var login = new BlockingCollection<TimResultModel>();
            // The hook must be in place before Login is called, or an early callback would be
            // lost.
            TimEventHelper.TimLoginCallback = login.Add;
            im.Login(self, "sig");
            // Waits at most 5000 ms for the callback; on timeout the test fails with the given
            // message.
            Assert.True(login.TryTake(out var result, 5000), "no login callback from the IM SDK");
            Assert.Equal("success", result.desc);
            // Clearing the hook stops later logins from adding to this collection, which nothing
            // reads any more.
            TimEventHelper.TimLoginCallback = null;
            page = new BridgePage();
        }

        /// <summary>
        /// Closes the page before uninitialising the SDK, so that nothing is left to deliver into a
        /// closed page.
        /// </summary>
        public void Dispose()
        {
            page.Dispose();
            // ImTests 见未登录时按自己的账号重新初始化并登录
            im.UnInitTImSdk();
        }

        /// <summary>页面调用一个 IM 命令，等回来的同名、同 sn 的应答，返回页面看到的 args.data</summary>
        private JToken Reply(string command, object data)
        {
            // Matching on both the command and the sn skips pushes with the same name and any
            // replies left over from earlier calls.
            var sn = page.Send(command, data);
            return page.WaitFor(m => (string)m["command"] == command && (string)m["sn"] == sn)["args"]["data"];
        }

        /// <summary>
        /// Path under args.data where command results keep their payload; flags such as opFlag sit
        /// directly on data instead.
        /// </summary>
        private static JToken Inner(JToken data) => data["serviceResult"]["InnerData"];

        /// <summary>
        /// 页面取会话列表：应答的 sn 为空（TimNoticeH5Handler 有意清空），与会话变更推送同名，
        /// 所以取调用之后第一条符合 match 的 getConversationList
        /// </summary>
        private JArray ConversationList(Func<JArray, bool> match)
        {
            // Only messages that arrive after this count are considered, so an earlier push whose
            // list happens to match cannot be taken.
            var before = page.Messages().Count;
            page.Send("getConversationList", new { nextSeq = 0, count = 100 });
            // Polls for up to 10 seconds, every 20 ms; the match is tested against each candidate
            // because change pushes with lists of other sizes can arrive first.
            var end = DateTime.Now.AddSeconds(10);
            while (DateTime.Now < end)
            {
                var reply = page.Messages().Skip(before).FirstOrDefault(m => (string)m["command"] == "getConversationList" && match((JArray)m["args"]["data"]));
                if (reply != null)
                {
                    // The chosen message must have an empty sn, which is how the reply to this
                    // call shows up.
                    Assert.Equal("", (string)reply["sn"]);
                    return (JArray)reply["args"]["data"];
                }
                Thread.Sleep(20);
            }
            // The timeout message lists everything that arrived after the call, for diagnosis.
            throw new TimeoutException("no matching getConversationList; got: " + string.Join("\n", page.Messages().Skip(before)));
        }

        [Fact]
        public void Messages_SendTextAndCustom_HistoryIncludingEmpty_Delete_AndReceivedPush()
        {
            const string patient = "patient-bridge";
            // 还没有来往：空的历史也有应答
            Assert.Empty(Inner(Reply("getC2CHistoryMessageList", new { userID = patient, count = 20, lastMsg = new { } }))["list"]);

            // The reply is the sent message itself, with sender set to this account and userId set
            // to the peer.
            var text = Inner(Reply("sendC2CTextMessage", new { userID = patient, text = "请按时服药" }));
            Assert.Equal(("请按时服药", self, patient), ((string)text["textElem"]["text"], (string)text["sender"], (string)text["userId"]));

            // 自定义消息：同步回 recivedCustomMessage（带回入参），发送结果再以 sendCustomMessage 异步回来，sn 相同
            var sn = page.Send("sendCustomMessage", new { userID = patient, text = "{\"rxId\":\"RX001\"}", desc = "prescription" });
            // Both messages for the one custom send carry the sn that Send returned; the
            // synchronous echo is waited for before the asynchronous result.
            Assert.Equal("prescription", (string)Inner(page.WaitFor(m => (string)m["sn"] == sn && (string)m["command"] == "recivedCustomMessage")["args"]["data"])["desc"]);
            var custom = Inner(page.WaitFor(m => (string)m["sn"] == sn && (string)m["command"] == "sendCustomMessage")["args"]["data"]);
            Assert.Equal("{\"rxId\":\"RX001\"}", (string)custom["customElem"]["data"]);

            // 历史新的在前；以一条消息为 lastMsg 往前翻
            var history = (JArray)Inner(Reply("getC2CHistoryMessageList", new { userID = patient, count = 20, lastMsg = new { } }))["list"];
            // Newest first: the custom message, sent later, comes before the text message.
            Assert.Equal(new[] { (string)custom["msgId"], (string)text["msgId"] }, history.Select(m => (string)m["msgId"]));
            // Passing the newest entry (the custom message) as lastMsg returns only messages older
            // than it, so the text message alone remains.
            var older = Inner(Reply("getC2CHistoryMessageList", new { userID = patient, count = 20, lastMsg = history[0] }))["list"];
            Assert.Equal((string)text["msgId"], (string)older.Single()["msgId"]);

            // The whole sent-message object from the earlier reply is passed back as the message
            // to delete.
            Assert.True((bool)Reply("deleteMessages", new { conversationId = patient, conversationType = 1, messages = new[] { text } })["opFlag"]);
            var left = Inner(Reply("getC2CHistoryMessageList", new { userID = patient, count = 20, lastMsg = new { } }))["list"];
            Assert.Equal((string)custom["msgId"], (string)left.Single()["msgId"]);

            // 发给自己的消息经接收回调回来，但是自己发的，不推给页面；别人发来的推 recivedC2CTextMessage
            var mine = Inner(Reply("sendC2CTextMessage", new { userID = self, text = "备忘" }));
            Reply("getC2CHistoryMessageList", new { userID = self, count = 1, lastMsg = new { } }); // 替身按序应答：此时接收回调已过
            // Simulates an incoming C2C text from the patient; elem_type 0 marks a text element.
            ImInbox.Send(new { sender = patient, nickName = "张患者", message_elem_array = new[] { new { elem_type = 0, text_elem_content = "医生您好" } } });
            var push = page.WaitFor(m => (string)m["command"] == "recivedC2CTextMessage")["args"]["data"];
            Assert.Equal(("医生您好", patient, false), ((string)push["textElem"]["text"], (string)push["sender"], (bool)push["isSelf"]));
            // Relies on the history call above having been answered, so any push for the self-sent
            // message would already be in the log.
            Assert.DoesNotContain(page.Messages(), m => (string)m["command"] == "recivedC2CTextMessage" && (string)m["args"]["data"]["msgId"] == (string)mine["msgId"]);
        }

        [Fact]
        public void Conversations_ListIncludingEmpty_PinCleanUnreadReceiveOptionAndDelete()
        {
            // 新账号没有会话：空列表也有应答（会话变更推送从不为空）
            ConversationList(list => list.Count == 0);

            Reply("sendC2CTextMessage", new { userID = "nurse-a", text = "查房" });
            Reply("sendC2CTextMessage", new { userID = "nurse-b", text = "交班" });
            // Waits for two entries because pushes after the first send may show a single
            // conversation.
            var both = ConversationList(list => list.Count == 2);
            // Sorted before comparing, so the list order is not under test here; list entries use
            // the bare user id while the commands below take a "c2c_" prefix.
            Assert.Equal(new[] { "nurse-a", "nurse-b" }, both.Select(c => (string)c["conversationId"]).OrderBy(id => id));
            Assert.Equal("交班", (string)both.Single(c => (string)c["userId"] == "nurse-b")["lastMessage"]["textElem"]["text"]);
            // 最后一条是自己发的：会话显示对方（替身中昵称即账号），不是自己
            Assert.Equal("nurse-b", (string)both.Single(c => (string)c["userId"] == "nurse-b")["showName"]);

            Assert.True((bool)Reply("pinConversation", new { conversationId = "c2c_nurse-b", isPinned = true })["opFlag"]);
            var pinned = ConversationList(list => list.Count == 2);
            // Pinning moves nurse-b to index 0 even though the list was not sorted.
            Assert.Equal(("nurse-b", true), ((string)pinned[0]["conversationId"], (bool)pinned[0]["isPinned"]));

            Assert.True((bool)Reply("cleanConversationUnreadMessageCount", new { conversationId = "c2c_nurse-a", cleanTimestamp = 0, cleanSequence = 0 })["opFlag"]);
            Assert.True((bool)Reply("setC2CReceiveMessageOpt", new { userIdList = new[] { "nurse-a" }, opt = 2 })["opFlag"]);
            // The opt of 2 set for nurse-a comes back as its recvOpt.
            Assert.Equal(2, (int)ConversationList(list => list.Count == 2).Single(c => (string)c["userId"] == "nurse-a")["recvOpt"]);

            Assert.True((bool)Reply("deleteConversation", new { conversationId = "c2c_nurse-a" })["opFlag"]);
            // Only nurse-b remains after the delete.
            ConversationList(list => list.Count == 1 && (string)list[0]["conversationId"] == "nurse-b");
        }

        [Fact]
        public void Groups_CreateWithMembers_InfoMembersInviteKickMessagesOptionJoinedListAndQuit()
        {
            // 还没有群：空的已加入群列表也有应答
            Assert.Empty(Inner(Reply("getJoinedGroupList", null))["list"]);

            // The creator becomes a member too, which is why memberCount below is 3: this account
            // plus the two listed.
            var groupId = (string)Inner(Reply("createGroupWithMemberList", new
            {
                info = new { groupName = "会诊群", groupType = "Work", notification = "明早八点会诊" },
                memberList = new[] { new { userID = "nurse-x", role = 0 }, new { userID = "nurse-y", role = 2 } }
            }))["groupId"];
            var info = Inner(Reply("getGroupsInfo", new { groupIDList = new[] { groupId } }))["list"].Single()["info"];
            // The notification passed at creation comes back in the group info.
            Assert.Equal(("会诊群", "Work", "明早八点会诊", 3), ((string)info["groupName"], (string)info["groupType"], (string)info["notification"], (int)info["memberCount"]));
            // 全员禁言：开启后能再解除；只改名称时不动禁言
            bool AllMuted() => (bool)Inner(Reply("getGroupsInfo", new { groupIDList = new[] { groupId } }))["list"].Single()["info"]["allMuted"];
            // The second call sends only the name, and the assertion after it shows allMuted stays
            // true.
            Reply("setGroupInfo", new { groupID = groupId, allMuted = true });
            Reply("setGroupInfo", new { groupID = groupId, groupName = "会诊群" });
            Assert.True(AllMuted());
            Reply("setGroupInfo", new { groupID = groupId, allMuted = false });
            Assert.False(AllMuted());
            var members = Inner(Reply("getGroupMemberList", new { groupId, nextSeq = 0 }))["list"];
            // The creator reads back role 400; the requested roles 0 and 2 read back as 200 and
            // 300.
            Assert.Equal(new[] { 400, 200, 300 }, new[] { self, "nurse-x", "nurse-y" }.Select(id => (int)members.Single(m => (string)m["userId"] == id)["role"]));

            // 邀请：应答之外页面还收到群提示推送 cmdEnterLeaveRoom
            Assert.Equal(1, (int)Inner(Reply("inviteUserToGroup", new { groupId, userList = new[] { "nurse-z" } }))["resultList"].Single()["result"]);
            // The invite produces a tip push for this group with type 1, in addition to the reply.
            var tip = page.WaitFor(m => (string)m["command"] == "cmdEnterLeaveRoom")["args"]["data"];
            Assert.Equal((groupId, 1), ((string)tip["groupId"], (int)tip["type"]));
            // Kick results use the key userID, not userId as elsewhere.
            var kicked = Inner(Reply("kickGroupMember", new { groupId, memberList = new[] { "nurse-z" }, reason = "" }))["resultList"].Single();
            Assert.Equal(("nurse-z", 1), ((string)kicked["userID"], (int)kicked["result"]));

            var sent = Inner(Reply("sendGroupTextMessage", new { groupID = groupId, text = "大家好" }));
            Assert.Equal((groupId, "大家好"), ((string)sent["groupId"], (string)sent["textElem"]["text"]));
            var history = Inner(Reply("getGroupHistoryMessageList", new { groupID = groupId, count = 20, lastMsg = new { } }))["list"];
            // This group's history holds only the message just sent.
            Assert.Equal((string)sent["msgId"], (string)history.Single()["msgId"]);
            // 群里另一位成员发言：页面收到 recivedGroupTextMessage
            ImInbox.Send(new { sender = "nurse-x", groupId, message_elem_array = new[] { new { elem_type = 0, text_elem_content = "收到" } } });
            // The message injected from nurse-x, a group member, arrives as a group text push
            // carrying the groupId.
            var heard = page.WaitFor(m => (string)m["command"] == "recivedGroupTextMessage")["args"]["data"];
            Assert.Equal(("收到", "nurse-x", groupId), ((string)heard["textElem"]["text"], (string)heard["sender"], (string)heard["groupId"]));
            Assert.True((bool)Reply("setGroupReceiveMessageOpt", new { groupId, opt = 2 })["opFlag"]);

            // A room can be created with an empty member list; this account is then its only
            // member.
            var roomId = (string)Inner(Reply("createGroupWithMemberList", new { info = new { groupName = "直播间", groupType = "AVChatRoom" }, memberList = new object[0] }))["groupId"];
            var joined = Inner(Reply("getJoinedGroupList", null))["list"];
            var work = joined.Single(g => (string)g["groupId"] == groupId);
            // recvOpt 2 reflects the setGroupReceiveMessageOpt call above, and role 400 marks this
            // account as creator.
            Assert.Equal(("会诊群", "Work", 400, 2), ((string)work["groupName"], (string)work["groupType"], (int)work["role"], (int)work["recvOpt"]));
            Assert.Equal("AVChatRoom", (string)joined.Single(g => (string)g["groupId"] == roomId)["groupType"]);

            // 群主不能退工作群：页面收到原命令名、同 sn 的失败应答；AV 聊天室群主可以退
            var refused = Reply("quitGroup", new { groupId });
            // The failure arrives under the original command name, with opFlag false on data and
            // the code as a string inside InnerData.
            Assert.Equal((false, "10009"), ((bool)refused["opFlag"], (string)Inner(refused)["code"]));
            Assert.True((bool)Inner(Reply("quitGroup", new { groupId = roomId }))["opFlag"]);
            // Quitting the room leaves the work group as the only joined group.
            Assert.Equal(groupId, (string)Inner(Reply("getJoinedGroupList", null))["list"].Single()["groupId"]);
        }

        [Fact]
        public void ProfilesAndReadReceipts()
        {
            // Users come back in the order they were requested.
            var users = Inner(Reply("getUsersInfo", new { userIDList = new[] { self, "patient-bridge" } }))["list"];
            Assert.Equal(new[] { self, "patient-bridge" }, users.Select(u => (string)u["userId"]));

            // 本地用户信息是同步命令：应答为 getLocalUserInfoResult
            AppBaseConfig.Instance.SystemConfigs.TimUserSig = new TimUserSigModel { userId = self, userSig = "sig" };
            AppBaseConfig.Instance.UserInfo = new UserInfoModel { name = "王医生" };
            // Call returns the synchronous answer directly; its command is the request name with
            // "Result" appended.
            var local = page.Call("getLocalUserInfo");
            Assert.Equal("getLocalUserInfoResult", (string)local["command"]);
            Assert.Equal((self, "王医生"), ((string)Inner(local["args"]["data"])["userId"], (string)Inner(local["args"]["data"])["realName"]));

            // Read receipts report only opFlag; nothing else about the conversation is checked.
            Assert.True((bool)Reply("markC2CMessageAsRead", new { userID = "patient-bridge" })["opFlag"]);
            Assert.True((bool)Reply("markGroupMessageAsRead", new { groupId = "@TGS#1000001" })["opFlag"]);
        }
    }
}
