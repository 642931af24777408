/*
 * Drives TImSdkService against the IM SDK stub. Results come back through static callback
 * properties on TimEventHelper. Wait installs a handler, makes the call, waits up to five seconds
 * for the first result and then swaps in a handler that does nothing. Login state lives in the SDK
 * across test instances: the constructor initializes and logs in only when the status is not 1.
 * That way tests still work when the one that uninitializes the SDK has already run.
 */
using Galvivel.Windows.TIMSdk;
using Galvivel.Windows.TIMSdk.EventHelper;
using Galvivel.Windows.TIMSdk.GalvivelModels;
using Galvivel.Windows.TIMSdk.TIMEntity.Group;
using Galvivel.Windows.TIMSdk.TIMEntity.Message;
using Galvivel.Windows.TIMSdk.TIMEnum;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Galvivel.Windows.Tests
{
    /// <summary>
    /// IM：TImSdkService 调用 IM SDK 替身（stubs/imsdk），结果经 TimEventHelper 送出
    /// </summary>
    public class ImTests
    {
        /// <summary>
        /// The logged-in user id; messages sent to it arrive back through TimRecvNewMsg.
        /// </summary>
        private const string Self = "doctor-im";
        /// <summary>
        /// A shared instance, so SDK state carries over between tests.
        /// </summary>
        private readonly TImSdkService im = TImSdkService.GetInstance;
        /// <summary>
        /// xUnit makes a new instance for each test, so command ids restart at 101 in every test.
        /// </summary>
        private int commandId = 100;

        public ImTests()
        {
            if (NativeTIm.TIMGetLoginStatus() != 1)
            {
                Assert.Equal(0, im.InitTImSdk(1400000001).Code);
                // The login result arrives through TimLoginCallback, and desc must be "success".
                var login = Wait<TimResultModel>(h => TimEventHelper.TimLoginCallback = h, () => im.Login(Self, "sig"));
                Assert.Equal("success", login.desc);
            }
        }

        /// <summary>
        /// Each command gets the next id.
        /// </summary>
        private TimAsyncCommand Cmd() => new TimAsyncCommand(1) { Id = ++commandId };

        private static T Wait<T>(Action<Action<T>> subscribe, Action call)
        {
            var results = new BlockingCollection<T>();
            // subscribe receives a delegate that feeds the collection and wires it to the wanted
            // callback, so the same helper works for callbacks with different signatures.
            subscribe(r => results.Add(r));
            call();
            // TryTake waits up to 5000 ms, so a missing callback fails the test instead of hanging
            // it.
            Assert.True(results.TryTake(out var result, 5000), "no callback from the IM SDK");
            // A no-op handler replaces the live one, so later callbacks cannot add to a collection
            // that is no longer read.
            subscribe(_ => { });
            return result;
        }

        [Fact]
        public void LoginSendAndReceive_C2CTextCustomAndHistory()
        {
            // Status 1 is the logged-in state that the constructor ensured.
            Assert.Equal(1, NativeTIm.TIMGetLoginStatus());

            var received = new BlockingCollection<List<LCTXIMMessageModel>>();
            // This handler is set by hand rather than through Wait, because the send callback and
            // the new-message callback both fire for a message to oneself.
            TimEventHelper.TimRecvNewMsg = (id, list) => received.Add(list);
            // The send result is read from the list argument, and the sender must be the logged-in
            // user.
            var sent = Wait<List<LCTXIMMessageModel>>(h => TimEventHelper.TimSendMsg = (r, list) => h(list), () => im.TIMMsgSendTextMsg(Self, TIMConvType.kTIMConv_C2C, "你好", Cmd()));
            Assert.Equal(Self, sent.Single().sender);
            Assert.True(received.TryTake(out var arrived, 5000));
            Assert.Equal(sent.Single().msgId, arrived.Single().msgId);
            // The handler is cleared so later tests' messages do not add to this collection.
            TimEventHelper.TimRecvNewMsg = null;

            var custom = Wait<TimResultModel>(h => TimEventHelper.TimSendMsg = (r, list) => h(r), () => im.TIMMsgSendCustomMsg("patient-im", TIMConvType.kTIMConv_C2C, "{\"type\":\"livelink\"}", "livelink", Cmd()));
            // A code of 0 is what the test treats as a successful custom send.
            Assert.Equal(0u, custom.code);

            // History is read for the conversation with oneself, and up to 20 messages must
            // include the one sent above.
            var history = Wait<List<LCTXIMMessageModel>>(h => TimEventHelper.TimMsgGetMsgList = (r, list) => h(list),
                () => im.TIMMsgGetMsgList(Self, TIMConvType.kTIMConv_C2C, new MsgGetMsgListParam { Msg_Getmsglist_Param_Count = 20 }, Cmd()));
            Assert.Contains(history, m => m.msgId == sent.Single().msgId);
        }

        [Fact]
        public void Conversations_ListPinClearUnreadOptionsReadAndDelete()
        {
            // This message creates the conversation with nurse-im that the rest of the test lists,
            // pins and deletes.
            Wait<List<LCTXIMMessageModel>>(h => TimEventHelper.TimSendMsg = (r, list) => h(list), () => im.TIMMsgSendTextMsg("nurse-im", TIMConvType.kTIMConv_C2C, "查房", Cmd()));

            var list = Wait<List<LCTXIMConversationModel>>(h => TimEventHelper.TimLocalConvList = (l, id) => h(l), () => im.TIMConvGetLocalConvList(Cmd()));
            // Conversation ids contain the peer id; the unread-count call below uses the "c2c_"
            // prefixed form.
            Assert.Contains(list, c => c.conversationId.Contains("nurse-im"));

            Assert.Equal(0u, Wait<TimResultModel>(h => TimEventHelper.TIMConvPinConversation = h, () => im.TIMConvPinConversation("nurse-im", TIMConvType.kTIMConv_C2C, true, Cmd())).code);
            // The list is read again, so isPinned shows the pin was stored and not only
            // acknowledged.
            var pinned = Wait<List<LCTXIMConversationModel>>(h => TimEventHelper.TimLocalConvList = (l, id) => h(l), () => im.TIMConvGetLocalConvList(Cmd()));
            Assert.True(pinned.Single(c => c.conversationId.Contains("nurse-im")).isPinned);

            Assert.Equal(0u, Wait<TimResultModel>(h => TimEventHelper.TIMConvCleanConversationUnreadMessageCount = h, () => im.TIMConvCleanConversationUnreadMessageCount("c2c_nurse-im", 0, 0, Cmd())).code);
            Assert.Equal(0u, Wait<TimResultModel>(h => TimEventHelper.TIMMsgSetC2CReceiveMessageOpt = h, () => im.TIMMsgSetC2CReceiveMessageOpt(new List<string> { "nurse-im" }, (TIMReceiveMessageOpt)1, Cmd())).code);
            // Reporting messages as read returns its code directly, with no callback.
            Assert.Equal(0, im.TIMMsgReportReaded("nurse-im", TIMConvType.kTIMConv_C2C, "", Cmd()));

            // The delete callback carries an int, and the test only waits for it to fire before
            // listing again.
            Wait<int>(h => TimEventHelper.TimDeleteConvCallback = h, () => im.TIMConvDelete("nurse-im", TIMConvType.kTIMConv_C2C, Cmd()));
            var after = Wait<List<LCTXIMConversationModel>>(h => TimEventHelper.TimLocalConvList = (l, id) => h(l), () => im.TIMConvGetLocalConvList(Cmd()));
            Assert.DoesNotContain(after, c => c.conversationId.Contains("nurse-im"));
        }

        [Fact]
        public void Groups_CreateInfoMembersInviteKickModifyMessageQuitAndJoin()
        {
            // The group type is cast from 4 and the group id is taken from the create result.
            var created = Wait<TimCreateGroupResult>(h => TimEventHelper.TimCreateGroupCallback = (r, g) => h(g),
                () => im.TIMGroupCreate(new TimGroupCreateGroup { create_group_param_group_name = "会诊群", create_group_param_group_type = (TIMGroupType)4 }, Cmd()));
            var groupId = created.create_group_result_groupid;

            var invited = Wait<LCTXIMGroupInviteUserModel>(h => TimEventHelper.TimGroupInviteUserToGroup = (m, id) => h(m),
                () => im.TIMGroupInviteMember(new GroupInviteMemberParam { group_invite_member_param_group_id = groupId, group_invite_member_param_identifier_array = new List<string> { "nurse-a", "nurse-b" } }, Cmd()));
            // Both invited ids must come back in resultList.
            Assert.Equal(2, invited.resultList.Count);
            var kicked = Wait<LCTXIMGroupDeleteUserModel>(h => TimEventHelper.TimGroupDeleteUserToGroup = (m, id) => h(m),
                () => im.TIMGroupDeleteMember(new GroupKickGroupMember { group_delete_member_param_group_id = groupId, group_delete_member_param_identifier_array = new List<string> { "nurse-b" } }, Cmd()));
            Assert.Equal(groupId, kicked.groupId);

            var members = Wait<LCTXIMGroupMemberListModel>(h => TimEventHelper.TimGetGroupMemberList = (m, id) => h(m),
                () => im.TIMGroupGetMemberInfoList(new GroupMemberInfoList { group_get_members_info_list_param_group_id = groupId }, Cmd()));
            // Sorting the logged-in user first makes the order fixed: the creator plus nurse-a
            // remain after nurse-b is kicked.
            Assert.Equal(new[] { Self, "nurse-a" }, members.list.Select(m => m.userId).OrderBy(x => x == Self ? 0 : 1).ToArray());

            var setInfo = new TIMSetGroupInfo(groupId) { kTIMGroupModifyInfoParamNotification = "明早八点会诊" };
            // Only the fields named by modify flags are applied, so the notification needs this
            // flag.
            setInfo.AddModifyItem(TIMGroupModifyInfoFlag.TIM_GROUP_MODIFY_INFO_FLAG_NOTIFY);
            Wait<LCTXIMGroupInfoModel>(h => TimEventHelper.GroupModifyGroupInfo = (m, id) => h(m), () => im.TIMGroupModifyGroupInfo(setInfo, Cmd()));
            var info = Wait<List<LCTXIMGroupInfoResultModel>>(h => TimEventHelper.TimGetGroupInfoList = (l, id) => h(l), () => im.TIMGroupGetGroupInfoList(new List<string> { groupId }, Cmd()));
            Assert.Equal("明早八点会诊", info.Single().info.notification);
            Assert.Equal("会诊群", info.Single().info.groupName);

            // 群消息也送回给在群里的自己
            var received = new BlockingCollection<List<LCTXIMMessageModel>>();
            // This handler is set by hand because a group message comes back through
            // TimRecvNewMsg, not through a send callback.
            TimEventHelper.TimRecvNewMsg = (id, list) => received.Add(list);
            im.TIMMsgSendTextMsg(groupId, TIMConvType.kTIMConv_Group, "大家好", Cmd());
            Assert.True(received.TryTake(out var groupMessage, 5000));
            Assert.Equal(groupId, groupMessage.Single().groupId);
            TimEventHelper.TimRecvNewMsg = null;

            // 退群后不再是成员；重新加入后又是
            Wait<int>(h => TimEventHelper.TimQuitGroupCallback = h, () => im.TIMGroupQuit(groupId, Cmd()));
            // After quitting, the member query fails through TimCallFailed with code 10007 instead
            // of returning a list.
            Assert.Equal(10007u, Wait<TimResultModel>(h => TimEventHelper.TimCallFailed = h,
                () => im.TIMGroupGetMemberInfoList(new GroupMemberInfoList { group_get_members_info_list_param_group_id = groupId }, Cmd())).code);
            // Joining returns its result code directly, and a second member query must list the
            // user again.
            Assert.Equal(0, im.TIMGroupJoin(groupId, "").Code);
            var rejoined = Wait<LCTXIMGroupMemberListModel>(h => TimEventHelper.TimGetGroupMemberList = (m, id) => h(m),
                () => im.TIMGroupGetMemberInfoList(new GroupMemberInfoList { group_get_members_info_list_param_group_id = groupId }, Cmd()));
            Assert.Contains(rejoined.list, m => m.userId == Self);
        }

        [Fact]
        public void Profiles_ThenUninit()
        {
            var profiles = Wait<List<LCTXIMUserInfoModel>>(h => TimEventHelper.TimGetUserProfileList = (id, l) => h(l),
                () => im.TIMProfileGetUserProfileList(new[] { Self, "patient-im" }, true, Cmd()));
            // Profiles come back in the order the ids were asked for.
            Assert.Equal(new[] { Self, "patient-im" }, profiles.Select(p => p.userId).ToArray());

            // Uninitializing logs the user out; the constructor of any later test logs in again
            // because the status is no longer 1.
            Assert.Equal(0, im.UnInitTImSdk().Code);
            Assert.NotEqual(1, NativeTIm.TIMGetLoginStatus());
        }
    }
}
