/*
 * Stand-in for the Tencent IM SDK native library (imsdk.dll), built as libimsdk.so for Mono.
 * No real IM cloud can be reached here, so this library plays the SDK and its cloud in memory for
 * the life of the process: init and login state, per-account conversations and messages (C2C
 * messages to the logged-in user's own id come back through the receive-new-message listener;
 * messages from other accounts are a tester's JSON files in the inbox directory, see deliver()),
 * groups and members, user profiles, receive options and friends. Every call is checked, queued and
 * answered later on one worker thread, in call order, through the C# delegates, with the JSON field
 * names that src/Galvivel.Windows.TIMSdk (TImSdkService.cs, IMGalvivelService.cs, the TIMEntity classes)
 * reads. Written from those callers; it is not Tencent's code. Set IMSDK_TRACE=1 to log every
 * answer on stderr.
 */
#include "imsdk.h"

#include <nlohmann/json.hpp>

#include <algorithm>
#include <atomic>
#include <chrono>
#include <cctype>
#include <condition_variable>
#include <cstdio>
#include <cstdlib>
#include <cstring>
#include <ctime>
#include <deque>
#include <filesystem>
#include <fstream>
#include <functional>
#include <future>
#include <map>
#include <memory>
#include <mutex>
#include <random>
#include <sstream>
#include <string>
#include <thread>
#include <vector>

using json = nlohmann::ordered_json;

namespace {

// Synchronous return codes (the call was not queued) and codes handed to callbacks.
enum : int { TIM_SUCC = 0, TIM_ERR_SDKUNINIT = -1, TIM_ERR_JSON = -3, TIM_ERR_PARAM = -4 };
enum : uint32_t {
    ERR_NOT_LOGGED_IN = 6014, ERR_INVALID_PARAMETERS = 6017, ERR_NO_PERMISSION = 10007,
    ERR_OWNER_CANNOT_QUIT = 10009, ERR_GROUP_NOT_FOUND = 10010, ERR_ALREADY_MEMBER = 10013,
    ERR_MUTED = 10017, ERR_GROUP_ID_USED = 10021
};
enum { C2C = 1, GROUP = 2 };                          // TIMConvType
enum { CONV_ADD = 0, CONV_DEL = 1, CONV_UPDATE = 2 };  // TIMConvEvent
enum { ROLE_NORMAL = 1, ROLE_ADMIN = 2, ROLE_OWNER = 3 };  // IMGalvivelService.GetGroupRole maps 1/2/3 -> 200/300/400
enum { TIP_INVITE = 1, TIP_KICK = 3 };                // TIMGroupTipType
enum { ELEM_GROUP_TIPS = 5, GROUP_AVCHATROOM = 4, MSG_SEND_SUCC = 2, RECV_OPT_NOT_RECEIVE = 1 };
const size_t MEMBER_PAGE = 100;

// ---------------------------------------------------------------- worker thread
struct Worker {
    std::mutex m;
    std::condition_variable cv;
    std::deque<std::function<void()>> q;
    bool started = false;
    std::thread::id id;
};
Worker& worker() { static Worker* w = new Worker; return *w; }  // never destroyed: the thread may outlive exit()
thread_local const char* current_api = "";

void post(const char* api, std::function<void()> task) {
    Worker& w = worker();
    std::lock_guard<std::mutex> lk(w.m);
    if (!w.started) {
        w.started = true;
        std::thread t([&w] {
            for (;;) {
                std::function<void()> f;
                {
                    std::unique_lock<std::mutex> l(w.m);
                    // Idle for a while: end the thread (the next call starts another). Mono waits at exit
                    // for native threads that have called into managed code, so none may linger.
                    if (!w.cv.wait_for(l, std::chrono::milliseconds(500), [&] { return !w.q.empty(); })) {
                        w.started = false;
                        return;
                    }
                    f = std::move(w.q.front());
                    w.q.pop_front();
                }
                try { f(); } catch (const std::exception& e) { std::fprintf(stderr, "[imsdk] %s\n", e.what()); }
            }
        });
        w.id = t.get_id();
        t.detach();
    }
    w.q.push_back([api, task = std::move(task)] { current_api = api; task(); });
    w.cv.notify_one();
}

void drain() {  // wait for everything queued so far (unless called from a callback, on the worker itself)
    Worker& w = worker();
    {
        std::lock_guard<std::mutex> lk(w.m);
        if (!w.started || std::this_thread::get_id() == w.id) return;
    }
    auto done = std::make_shared<std::promise<void>>();
    auto f = done->get_future();
    post("", [done] { done->set_value(); });
    f.wait();
}

// ---------------------------------------------------------------- state (touched on the worker only)
template <class F> struct Listener { F cb = nullptr; const void* ud = nullptr; };
struct Listeners {
    Listener<TIMJsonCallback> recv, receipt, revoke, tips, sig_expired, friend_add, friend_del, friend_update,
        friend_request, msg_update, unread_total;
    Listener<TIMMsgElemUploadProgressCallback> upload;
    Listener<TIMConvEventCallback> conv;
    Listener<TIMKickedOfflineCallback> kicked;
    Listener<TIMNetworkStatusCallback> network;
};
struct Conv { int type = C2C; std::string id; int unread = 0; bool pinned = false; int64_t active = 0; std::vector<json> msgs; };
struct Friend { std::string remark, source, wording; int64_t time = 0; json groups = json::array(); };
struct User {  // what the cloud keeps for one account
    json profile;
    std::map<std::pair<int, std::string>, Conv> convs;
    std::map<std::string, int> c2c_opt, group_opt;
    std::map<std::string, Friend> friends;
};
struct Member { std::string id; int role = ROLE_NORMAL; int64_t join = 0; std::string card; int64_t shutup = 0; };
struct Group {
    std::string id, name, notification, introduction, face_url, owner;
    int type = 0, add_option = 2;
    int64_t created = 0, info_time = 0, msg_time = 0, max_members = 200;
    uint64_t info_seq = 1, msg_seq = 0;
    bool shutup_all = false;
    json custom = json::array();
    std::map<std::string, std::string> attrs;
    std::vector<Member> members;
    Member* member(const std::string& uid) {
        for (auto& m : members) if (m.id == uid) return &m;
        return nullptr;
    }
};
struct State {
    std::atomic<bool> inited{false};
    std::atomic<int> login_status{3};  // 1 logged in, 2 logging in, 3 logged out
    std::string self;
    bool connected = false;
    std::map<std::string, User> users;
    std::map<std::string, Group> groups;
    uint64_t counter = 0;
    std::mt19937 rng{std::random_device{}()};
    Listeners l;
};
State& S() { static State* s = new State; return *s; }

// ---------------------------------------------------------------- JSON helpers
int64_t now() { return (int64_t)std::time(nullptr); }
std::string cstr(const char* p) { return p ? p : ""; }
std::string dump(const json& j) { return j.dump(-1, ' ', false, json::error_handler_t::replace); }
std::string str(const json& j, const char* k, const std::string& def = "") {
    auto it = j.find(k);
    return it != j.end() && it->is_string() ? it->get<std::string>() : def;
}
int64_t num(const json& j, const char* k, int64_t def = 0) {
    auto it = j.find(k);
    if (it == j.end()) return def;
    if (it->is_number()) return it->get<int64_t>();
    if (it->is_boolean()) return it->get<bool>() ? 1 : 0;
    if (it->is_string()) return std::strtoll(it->get<std::string>().c_str(), nullptr, 10);
    return def;
}
bool flag(const json& j, const char* k) {
    auto it = j.find(k);
    return it != j.end() && (it->is_boolean() ? it->get<bool>() : num(j, k) != 0);
}

// C# hands byte[] JSON over without a closing NUL: read exactly one JSON object or array.
size_t extent(const char* p) {
    size_t i = 0;
    while (p[i] == ' ' || p[i] == '\t' || p[i] == '\r' || p[i] == '\n') i++;
    if (p[i] != '{' && p[i] != '[') return std::strlen(p);
    int depth = 0;
    bool in_str = false, esc = false;
    for (;; i++) {
        char c = p[i];
        if (!c) return i;
        if (in_str) {
            if (esc) esc = false;
            else if (c == '\\') esc = true;
            else if (c == '"') in_str = false;
        } else if (c == '"') in_str = true;
        else if (c == '{' || c == '[') depth++;
        else if ((c == '}' || c == ']') && --depth == 0) return i + 1;
    }
}
// 0 if the SDK is initialised and p holds JSON (parsed into out), else the synchronous error code
int take(const char* p, json& out, bool need_init = true) {
    if (need_init && !S().inited) return TIM_ERR_SDKUNINIT;
    if (!p) return TIM_ERR_PARAM;
    try { out = json::parse(p, p + extent(p)); } catch (...) { return TIM_ERR_JSON; }
    return TIM_SUCC;
}
template <class F> int submit(const char* api, F&& f) {
    if (!S().inited) return TIM_ERR_SDKUNINIT;
    post(api, std::forward<F>(f));
    return TIM_SUCC;
}

// ---------------------------------------------------------------- callbacks (worker thread)
bool tracing() { static bool t = std::getenv("IMSDK_TRACE") != nullptr; return t; }
void trace(const char* what, uint32_t code, const std::string& desc, const std::string& js) {
    if (tracing()) std::fprintf(stderr, "[imsdk] %s code=%u desc=%s json=%s\n", what, code, desc.c_str(), js.c_str());
}
void reply(TIMCommCallback cb, const void* ud, uint32_t code, const std::string& desc, const std::string& js = "") {
    trace(current_api, code, desc, js);
    if (cb) cb(code, desc.c_str(), js.c_str(), ud);
}
void reply(TIMCommCallbackIntData cb, int32_t ud, uint32_t code, const std::string& desc, const std::string& js = "") {
    trace(current_api, code, desc, js);
    if (cb) cb(code, desc.c_str(), js.c_str(), ud);
}
template <class CB, class UD> void ok(CB cb, UD ud, const std::string& js = "") { reply(cb, ud, 0, "success", js); }
template <class CB, class UD> bool logged_in(CB cb, UD ud) {
    if (!S().self.empty()) return true;
    reply(cb, ud, ERR_NOT_LOGGED_IN, "not logged in");
    return false;
}
void emit(const char* what, Listener<TIMJsonCallback>& l, const json& j) {
    std::string s = dump(j);
    trace(what, 0, "", s);
    if (l.cb) l.cb(s.c_str(), l.ud);
}

// ---------------------------------------------------------------- model
json default_profile(const std::string& id) {
    return {{"user_profile_identifier", id}, {"user_profile_nick_name", id}, {"user_profile_gender", 0},
            {"user_profile_face_url", ""}, {"user_profile_self_signature", ""}, {"user_profile_add_permission", 0},
            {"user_profile_location", ""}, {"user_profile_language", 0}, {"user_profile_birthday", 0},
            {"user_profile_level", 0}, {"user_profile_role", 0}, {"user_profile_custom_string_array", json::array()}};
}
User& user(const std::string& id) {
    User& u = S().users[id];
    if (u.profile.is_null()) u.profile = default_profile(id);
    return u;
}
User& me() { return user(S().self); }
Conv& conv(User& u, int type, const std::string& id, bool* created = nullptr) {
    auto key = std::make_pair(type, id);
    auto it = u.convs.find(key);
    if (created) *created = it == u.convs.end();
    if (it != u.convs.end()) return it->second;
    Conv& c = u.convs[key];
    c.type = type;
    c.id = id;
    c.active = now();
    return c;
}
Group* find_group(const std::string& id) {
    auto it = S().groups.find(id);
    return it == S().groups.end() ? nullptr : &it->second;
}
int opt_of(const std::map<std::string, int>& m, const std::string& k) {
    auto it = m.find(k);
    return it == m.end() ? 0 : it->second;
}
int total_unread() {
    int n = 0;
    if (!S().self.empty()) for (auto& kv : me().convs) n += kv.second.unread;
    return n;
}
void unread_changed(int before) {
    int after = total_unread();
    if (after == before) return;
    auto& l = S().l.unread_total;  // declared (IntPtr json, IntPtr) in C#: the count goes as text
    std::string s = std::to_string(after);
    trace("conv total unread", 0, "", s);
    if (l.cb) l.cb(s.c_str(), l.ud);
}

json conv_json(const Conv& c) {
    User& u = me();
    Group* g = c.type == GROUP ? find_group(c.id) : nullptr;
    std::string show = c.type == C2C ? str(user(c.id).profile, "user_profile_nick_name", c.id) : (g ? g->name : c.id);
    json j = {{"conv_id", c.id}, {"conv_type", c.type}, {"conv_owner", S().self}, {"conv_unread_num", c.unread},
              {"conv_active_time", c.active}, {"conv_is_has_lastmsg", !c.msgs.empty()},
              {"conv_last_msg", c.msgs.empty() ? json(nullptr) : c.msgs.back()}, {"conv_is_has_draft", false},
              {"conv_draft", ""}, {"conv_is_pinned", c.pinned}, {"conv_show_name", show}};
    if (c.type == GROUP) j["conv_group_type"] = g ? g->type : 0;
    j["conv_recv_opt"] = opt_of(c.type == C2C ? u.c2c_opt : u.group_opt, c.id);
    return j;
}
void conv_event(int ev, const std::vector<json>& convs) {
    if (convs.empty()) return;
    auto& l = S().l.conv;
    std::string s = dump(json(convs));
    trace("conv event", ev, "", s);
    if (l.cb) l.cb(ev, s.c_str(), l.ud);
}

json member_json(const Member& m) {
    const json& p = user(m.id).profile;
    std::string remark;
    if (!S().self.empty()) {
        auto& fr = me().friends;
        auto it = fr.find(m.id);
        if (it != fr.end()) remark = it->second.remark;
    }
    return {{"group_member_info_identifier", m.id}, {"group_member_info_join_time", m.join},
            {"group_member_info_member_role", m.role}, {"group_member_info_msg_flag", 0},
            {"group_member_info_msg_seq", 0}, {"group_member_info_shutup_time", m.shutup},
            {"group_member_info_name_card", m.card}, {"group_member_info_nick_name", str(p, "user_profile_nick_name")},
            {"group_member_info_face_url", str(p, "user_profile_face_url")},
            {"group_member_info_friend_remark", remark}, {"group_member_info_custom_info", json::array()}};
}
json self_info(Group& g) {
    Member* m = S().self.empty() ? nullptr : g.member(S().self);
    int unread = 0, opt = 0;
    if (m) {
        User& u = me();
        auto it = u.convs.find({GROUP, g.id});
        if (it != u.convs.end()) unread = it->second.unread;
        opt = opt_of(u.group_opt, g.id);
    }
    return {{"group_self_info_join_time", m ? m->join : 0}, {"group_self_info_role", m ? m->role : 0},
            {"group_self_info_unread_num", unread}, {"group_self_info_msg_flag", opt}};
}
// GroupDetailInfo, plus the group_base_info_* keys that IMGalvivelService reads from the same object
json group_info_json(Group& g) {
    bool mine = !S().self.empty() && g.member(S().self);
    return {{"group_detail_info_group_id", g.id}, {"group_base_info_group_id", g.id},
            {"group_detail_info_group_type", g.type}, {"group_detail_info_group_name", g.name},
            {"group_detail_info_notification", g.notification}, {"group_detail_info_introduction", g.introduction},
            {"group_detail_info_face_url", g.face_url}, {"group_base_info_face_url", g.face_url},
            {"group_detail_info_create_time", g.created}, {"group_detail_info_info_seq", g.info_seq},
            {"group_detail_info_last_info_time", g.info_time}, {"group_detail_info_next_msg_seq", g.msg_seq + 1},
            {"group_detail_info_last_msg_time", g.msg_time}, {"group_detail_info_member_num", g.members.size()},
            {"group_detail_info_max_member_num", g.max_members}, {"group_detail_info_add_option", g.add_option},
            {"group_detail_info_online_member_num", mine ? 1 : 0}, {"group_detail_info_is_shutup_all", g.shutup_all},
            {"group_base_info_is_shutup_all", g.shutup_all}, {"group_detail_info_owner_identifier", g.owner},
            {"group_detail_info_custom_info", g.custom}, {"group_base_info_self_info", self_info(g)}};
}
json group_base_json(Group& g) {
    return {{"group_base_info_group_id", g.id}, {"group_base_info_group_name", g.name},
            {"group_base_info_group_type", g.type}, {"group_base_info_face_url", g.face_url},
            {"group_base_info_info_seq", g.info_seq}, {"group_base_info_lastest_seq", g.msg_seq},
            {"group_base_info_readed_seq", g.msg_seq}, {"group_base_info_msg_flag", opt_of(me().group_opt, g.id)},
            {"group_base_info_is_shutup_all", g.shutup_all}, {"group_base_info_self_info", self_info(g)}};
}
void apply_modify(Group& g, const json& p) {  // TIMSetGroupInfo / group_modify_info_param_*
    int64_t f = num(p, "group_modify_info_param_modify_flag");
    if (f & 0x01) g.name = str(p, "group_modify_info_param_group_name");
    if (f & 0x02) g.notification = str(p, "group_modify_info_param_notification");
    if (f & 0x04) g.introduction = str(p, "group_modify_info_param_introduction");
    if (f & 0x08) g.face_url = str(p, "group_modify_info_param_face_url");
    if (f & 0x100) g.shutup_all = flag(p, "group_modify_info_param_is_shutup_all");
    g.info_time = now();
    g.info_seq++;
}
void group_tips(int type, Group& g, const std::vector<std::string>& users) {
    if (users.empty()) return;
    json profiles = json::array(), members = json::array();
    for (auto& id : users) {
        profiles.push_back(user(id).profile);
        if (Member* m = g.member(id)) members.push_back(member_json(*m));
    }
    Member* op = g.member(S().self);
    json t = {{"elem_type", ELEM_GROUP_TIPS}, {"group_tips_elem_tip_type", type}, {"group_tips_elem_op_user", S().self},
              {"group_tips_elem_group_name", g.name}, {"group_tips_elem_group_id", g.id},
              {"group_tips_elem_time", now()}, {"group_tips_elem_user_array", users},
              {"group_tips_elem_group_change_info_array", json::array()},
              {"group_tips_elem_member_change_info_array", json::array()},
              {"group_tips_elem_op_user_info", me().profile},
              {"group_tips_elem_op_group_memberinfo", op ? member_json(*op) : json::object()},
              {"group_tips_elem_changed_user_info_array", profiles},
              {"group_tips_elem_changed_group_memberinfo_array", members},
              {"group_tips_elem_member_num", g.members.size()}, {"group_tips_elem_platform", ""}};
    emit("group tips", S().l.tips, t);  // one GroupTipsElem object, as IMGalvivelService parses it
}
bool same_msg(const json& a, const json& locator) {
    std::string id = str(locator, "message_msg_id");
    if (!id.empty()) return str(a, "message_msg_id") == id;
    if (int64_t u = num(locator, "message_unique_id")) return num(a, "message_unique_id") == u;
    int64_t q = num(locator, "message_seq");
    return q && num(a, "message_seq") == q;
}
void mark_read(Conv& c, std::vector<json>& changed) {
    if (!c.unread) return;
    c.unread = 0;
    for (auto& m : c.msgs) m["message_is_read"] = true;
    changed.push_back(conv_json(c));
}
bool valid_type(int t) { return t == C2C || t == GROUP; }
json friend_result(const std::string& id, uint32_t code = 0, const std::string& desc = "") {
    return {{"friend_result_identifier", id}, {"friend_result_code", code}, {"friend_result_desc", desc}};
}
void befriend(const std::string& id, const std::string& remark, const std::string& source, const std::string& wording,
              const std::string& group) {
    Friend& f = me().friends[id];
    f = Friend{remark, source, wording, now(), group.empty() ? json::array() : json::array({group})};
    user(id).friends[S().self].time = f.time;  // both ways, with no pending request in between
}

}  // namespace

// ================================================================ exported functions
extern "C" {

// ---- listener registrars (queued, so they take effect in call order)
#define REGISTRAR(name, slot, type)                                              \
    TIM_API void name(type cb, const void* ud) {                                 \
        post(#name, [cb, ud] { S().l.slot = Listener<type>{cb, ud}; });          \
    }
REGISTRAR(TIMAddRecvNewMsgCallback, recv, TIMJsonCallback)
REGISTRAR(TIMSetMsgReadedReceiptCallback, receipt, TIMJsonCallback)
REGISTRAR(TIMSetMsgRevokeCallback, revoke, TIMJsonCallback)
REGISTRAR(TIMSetMsgElemUploadProgressCallback, upload, TIMMsgElemUploadProgressCallback)
REGISTRAR(TIMSetGroupTipsEventCallback, tips, TIMJsonCallback)
REGISTRAR(TIMSetConvEventCallback, conv, TIMConvEventCallback)
REGISTRAR(TIMSetKickedOfflineCallback, kicked, TIMKickedOfflineCallback)
REGISTRAR(TIMSetNetworkStatusListenerCallback, network, TIMNetworkStatusCallback)
REGISTRAR(TIMSetUserSigExpiredCallback, sig_expired, TIMJsonCallback)
REGISTRAR(TIMSetOnAddFriendCallback, friend_add, TIMJsonCallback)
REGISTRAR(TIMSetOnDeleteFriendCallback, friend_del, TIMJsonCallback)
REGISTRAR(TIMSetUpdateFriendProfileCallback, friend_update, TIMJsonCallback)
REGISTRAR(TIMSetFriendAddRequestCallback, friend_request, TIMJsonCallback)
REGISTRAR(TIMSetMsgUpdateCallback, msg_update, TIMJsonCallback)
REGISTRAR(TIMSetConvTotalUnreadMessageCountChangedCallback, unread_total, TIMJsonCallback)
#undef REGISTRAR

static void watch_inbox();  // messages from other accounts, below

// ---- SDK, login
TIM_API int TIMInit(int64_t, const char* json_sdk_config) {
    json cfg;
    if (json_sdk_config && take(json_sdk_config, cfg, false)) return TIM_ERR_JSON;
    S().inited = true;
    watch_inbox();
    return TIM_SUCC;
}

TIM_API int TIMUninit(void) {
    if (!S().inited.exchange(false)) return TIM_ERR_SDKUNINIT;
    post("TIMUninit", [] {
        State& s = S();
        s.self.clear();
        s.connected = false;
        s.login_status = 3;
        s.l = Listeners{};
    });
    drain();
    return TIM_SUCC;
}

TIM_API const char* TIMGetSDKVersion(void) { return "imsdk stand-in 1.0"; }

TIM_API int TIMSetConfig(const char* json_config, TIMCommCallback cb, const void* ud) {  // allowed before TIMInit
    json cfg;
    if (int rc = take(json_config, cfg, false)) return rc;
    post("TIMSetConfig", [=] { ok(cb, ud, dump(cfg)); });
    return TIM_SUCC;
}

TIM_API int TIMLogin(const char* user_id, const char* user_sig, TIMCommCallback cb, const void* ud) {
    std::string id = cstr(user_id), sig = cstr(user_sig);
    if (!S().inited) return TIM_ERR_SDKUNINIT;
    if (!id.empty() && !sig.empty()) S().login_status = 2;
    post("TIMLogin", [=] {
        State& s = S();
        if (id.empty() || sig.empty()) {
            s.login_status = s.self.empty() ? 3 : 1;
            return reply(cb, ud, ERR_INVALID_PARAMETERS, "invalid parameters: user id and user sig are required");
        }
        s.self = id;
        user(id);
        s.login_status = 1;
        if (!s.connected) {
            s.connected = true;
            trace("network status", 0, "connected", "");
            if (s.l.network.cb) s.l.network.cb(0 /* kTIMConnected */, 0, "connected", s.l.network.ud);
        }
        ok(cb, ud);
    });
    return TIM_SUCC;
}

TIM_API int TIMLogout(TIMCommCallback cb, const void* ud) {
    return submit("TIMLogout", [=] {
        if (!logged_in(cb, ud)) return;
        S().self.clear();
        S().login_status = 3;
        ok(cb, ud);
    });
}

TIM_API int TIMGetLoginStatus(void) { return S().login_status; }

// ---- conversations
TIM_API int TIMConvCreate(const char* conv_id, int32_t type, TIMCommCallback cb, const void* ud) {
    std::string id = cstr(conv_id);
    return submit("TIMConvCreate", [=] {
        if (!logged_in(cb, ud)) return;
        if (id.empty() || !valid_type(type)) return reply(cb, ud, ERR_INVALID_PARAMETERS, "invalid parameters");
        bool created;
        json c = conv_json(conv(me(), type, id, &created));
        ok(cb, ud, dump(c));
        if (created) conv_event(CONV_ADD, {c});
    });
}

TIM_API int TIMConvDelete(const char* conv_id, int32_t type, TIMCommCallback cb, const void* ud) {
    std::string id = cstr(conv_id);
    return submit("TIMConvDelete", [=] {
        if (!logged_in(cb, ud)) return;
        int before = total_unread();
        auto& convs = me().convs;
        auto it = convs.find({type, id});
        json gone;
        if (it != convs.end()) {
            gone = conv_json(it->second);
            convs.erase(it);
        }
        ok(cb, ud);
        if (!gone.is_null()) conv_event(CONV_DEL, {gone});
        unread_changed(before);
    });
}

TIM_API int TIMConvGetConvList(TIMCommCallback cb, const void* ud) {
    return submit("TIMConvGetConvList", [=] {
        if (!logged_in(cb, ud)) return;
        std::vector<const Conv*> list;
        for (auto& kv : me().convs) list.push_back(&kv.second);
        std::stable_sort(list.begin(), list.end(), [](const Conv* a, const Conv* b) {
            return a->pinned != b->pinned ? a->pinned : a->active > b->active;
        });
        json out = json::array();
        for (auto* c : list) out.push_back(conv_json(*c));
        ok(cb, ud, dump(out));
    });
}

TIM_API int TIMConvPinConversation(const char* conv_id, int32_t type, int32_t is_pinned, TIMCommCallback cb,
                                   const void* ud) {
    std::string id = cstr(conv_id);
    return submit("TIMConvPinConversation", [=] {
        if (!logged_in(cb, ud)) return;
        if (id.empty() || !valid_type(type)) return reply(cb, ud, ERR_INVALID_PARAMETERS, "invalid parameters");
        bool created;
        Conv& c = conv(me(), type, id, &created);
        c.pinned = is_pinned != 0;
        ok(cb, ud);
        conv_event(created ? CONV_ADD : CONV_UPDATE, {conv_json(c)});
    });
}

TIM_API int TIMConvCleanConversationUnreadMessageCount(const char* conversation_id, uint32_t, uint32_t,
                                                       TIMCommCallback cb, const void* ud) {
    // "c2c_<user id>" or "group_<group id>"; "c2c", "group" or "" for all C2C, all group or all conversations
    std::string cid = cstr(conversation_id);
    return submit("TIMConvCleanConversationUnreadMessageCount", [=] {
        if (!logged_in(cb, ud)) return;
        bool c2c = cid.rfind("c2c", 0) == 0, group = cid.rfind("group", 0) == 0;
        std::string id = c2c ? cid.substr(3) : group ? cid.substr(5) : cid;
        if (!id.empty() && id[0] == '_') id.erase(0, 1);
        else if (!id.empty()) return reply(cb, ud, ERR_INVALID_PARAMETERS, "invalid parameters: conversation id");
        int before = total_unread();
        std::vector<json> changed;
        for (auto& kv : me().convs)
            if ((!c2c || kv.first.first == C2C) && (!group || kv.first.first == GROUP) && (id.empty() || kv.first.second == id))
                mark_read(kv.second, changed);
        ok(cb, ud);
        conv_event(CONV_UPDATE, changed);
        unread_changed(before);
    });
}

// ---- messages
// One message as the cloud keeps it: elements and the sender's optional fields from `in`
static json make_msg(const json& in, const std::string& conv_id, int type, const std::string& sender, uint64_t seq, Group* g) {
    State& s = S();
    int64_t t = now();
    uint64_t uid = ((uint64_t)t << 20) | (++s.counter & 0xFFFFF);
    uint32_t rnd = s.rng();
    bool mine = sender == s.self;
    json m = {{"message_elem_array", in["message_elem_array"]}, {"message_conv_id", conv_id}, {"message_conv_type", type},
              {"message_sender", sender}, {"message_priority", num(in, "message_priority")},
              {"message_client_time", num(in, "message_client_time", 0) ? num(in, "message_client_time") : t},
              {"message_server_time", t}, {"message_is_from_self", mine}, {"message_is_read", mine},
              {"message_is_online_msg", flag(in, "message_is_online_msg")}, {"message_is_peer_read", false},
              {"message_status", MSG_SEND_SUCC}, {"message_unique_id", uid},
              {"message_msg_id", std::to_string(uid) + "-" + std::to_string(t) + "-" + std::to_string(rnd)},
              {"message_rand", rnd}, {"message_seq", seq}, {"message_custom_int", num(in, "message_custom_int")},
              {"message_custom_str", str(in, "message_custom_str")},
              {"message_cloud_custom_str", str(in, "message_cloud_custom_str")},
              {"message_sender_profile", user(sender).profile}};
    if (g) {
        Member* mem = g->member(sender);
        m["message_sender_group_member_info"] = member_json(mem ? *mem : Member{sender});
    }
    m["message_is_forward_message"] = false;
    m["message_excluded_from_last_message"] = false;
    return m;
}

TIM_API int TIMMsgSendNewMsg(const char* conv_id, int32_t type, const char* json_msg_param, TIMCommCallbackIntData cb,
                             int32_t ud) {
    std::string id = cstr(conv_id);
    json in;
    if (int rc = take(json_msg_param, in)) return rc;
    return submit("TIMMsgSendNewMsg", [=] {
        State& s = S();
        if (!logged_in(cb, ud)) return;
        auto elems = in.find("message_elem_array");
        if (id.empty() || !valid_type(type) || elems == in.end() || !elems->is_array() || elems->empty())
            return reply(cb, ud, ERR_INVALID_PARAMETERS, "invalid parameters");
        Group* g = nullptr;
        if (type == GROUP) {
            if (!(g = find_group(id))) return reply(cb, ud, ERR_GROUP_NOT_FOUND, "group not found");
            Member* mine = g->member(s.self);
            if (!mine) return reply(cb, ud, ERR_NO_PERMISSION, "not a member of the group");
            if (g->shutup_all && mine->role == ROLE_NORMAL)
                return reply(cb, ud, ERR_MUTED, "you have been forbidden to speak");
        }
        int before = total_unread();
        User& u = me();
        bool created;
        Conv& c = conv(u, type, id, &created);
        int64_t t = now();
        uint64_t seq = g ? ++g->msg_seq : (c.msgs.empty() ? 1 : num(c.msgs.back(), "message_seq") + 1);
        json m = make_msg(in, id, type, s.self, seq, g);
        c.msgs.push_back(m);
        c.active = t;
        // the cloud's delivery: a copy in each other recipient's conversation
        std::vector<std::string> to;
        if (g) {
            g->msg_time = t;
            for (auto& mem : g->members) if (mem.id != s.self) to.push_back(mem.id);
        } else if (id != s.self) {
            to.push_back(id);
        }
        for (auto& r : to) {
            Conv& rc = conv(user(r), type, g ? id : s.self);
            json copy = m;
            copy["message_conv_id"] = rc.id;
            copy["message_is_from_self"] = false;
            copy["message_is_read"] = false;
            rc.msgs.push_back(copy);
            rc.active = t;
            rc.unread++;
        }
        reply(cb, ud, 0, "success", dump(m));  // one Message object: TImSdkService parses Message, not a list
        // the server delivers a group message to every member, the sender too; a C2C one to its receiver
        if (g ? opt_of(u.group_opt, id) != RECV_OPT_NOT_RECEIVE
              : (id == s.self && opt_of(u.c2c_opt, s.self) != RECV_OPT_NOT_RECEIVE))
            emit("recv new msg", s.l.recv, json::array({m}));
        conv_event(created ? CONV_ADD : CONV_UPDATE, {conv_json(c)});
        unread_changed(before);
    });
}

// ---- messages from other accounts
// The cloud's other side, which no client here plays: each JSON file in the inbox directory (IMSDK_INBOX, else
// ./im-inbox) is one message from another account to the logged-in user, written by a tester:
//   {"sender": "<user id>", "nickName": "<optional>", "groupId": "<optional: a group the user is in; else C2C>",
//    "message_elem_array": [<SDK elements, e.g. {"elem_type":0,"text_elem_content":"..."} or
//                            {"elem_type":3,"custom_elem_data":"...","custom_elem_desc":"...","custom_elem_ext":""}>]}
// It arrives as a received message (conversation, unread count, receive-new-message listener) and the file is removed.
static void deliver(const json& in, const std::string& file) {
    State& s = S();
    std::string from = str(in, "sender"), group = str(in, "groupId");
    auto elems = in.find("message_elem_array");
    Group* g = group.empty() ? nullptr : find_group(group);
    const char* bad = s.self.empty() ? "not logged in"
        : from.empty() || from == s.self ? "sender missing or the logged-in user"
        : elems == in.end() || !elems->is_array() || elems->empty() ? "message_elem_array missing"
        : !group.empty() && (!g || !g->member(s.self)) ? "groupId is not a group the logged-in user is in" : nullptr;
    if (bad) {
        std::fprintf(stderr, "[imsdk] inbox %s: %s\n", file.c_str(), bad);
        return;
    }
    if (!str(in, "nickName").empty()) user(from).profile["user_profile_nick_name"] = str(in, "nickName");
    int type = g ? GROUP : C2C;
    std::string id = g ? group : from;
    int before = total_unread();
    User& u = me();
    bool created;
    Conv& c = conv(u, type, id, &created);
    uint64_t seq = g ? ++g->msg_seq : (c.msgs.empty() ? 1 : num(c.msgs.back(), "message_seq") + 1);
    json m = make_msg(in, id, type, from, seq, g);
    c.msgs.push_back(m);
    c.active = now();
    c.unread++;
    if (g) g->msg_time = c.active;
    if (opt_of(g ? u.group_opt : u.c2c_opt, id) != RECV_OPT_NOT_RECEIVE) emit("recv new msg", s.l.recv, json::array({m}));
    conv_event(created ? CONV_ADD : CONV_UPDATE, {conv_json(c)});
    unread_changed(before);
}

// One thread for the process, started by TIMInit: while a user is logged in, every 300 ms it reads the inbox's *.json
// files (oldest name first) and queues their delivery. It never calls into managed code, so it may sleep until exit.
static void watch_inbox() {
    static std::once_flag once;
    std::call_once(once, [] {
        std::thread([] {
            namespace fs = std::filesystem;
            for (;;) {
                std::this_thread::sleep_for(std::chrono::milliseconds(300));
                if (!S().inited || S().login_status != 1) continue;
                const char* env = std::getenv("IMSDK_INBOX");
                fs::path dir = env && *env ? env : "im-inbox";
                std::error_code ec;
                fs::create_directories(dir, ec);
                std::vector<fs::path> files;
                for (auto it = fs::directory_iterator(dir, ec); !ec && it != fs::directory_iterator(); it.increment(ec))
                    if (it->path().extension() == ".json") files.push_back(it->path());
                std::sort(files.begin(), files.end());
                for (auto& f : files) {
                    std::ifstream is(f);
                    std::stringstream text;
                    text << is.rdbuf();
                    is.close();
                    json in;
                    try {
                        in = json::parse(text.str());
                    } catch (...) {  // still being written, or not JSON: give up on it after two seconds
                        if (fs::last_write_time(f, ec) < fs::file_time_type::clock::now() - std::chrono::seconds(2)) {
                            std::fprintf(stderr, "[imsdk] inbox %s: not JSON, renamed .bad\n", f.filename().c_str());
                            fs::rename(f, fs::path(f).concat(".bad"), ec);
                        }
                        continue;
                    }
                    fs::remove(f, ec);
                    post("inbox", [in, name = f.filename().string()] { deliver(in, name); });
                }
            }
        }).detach();
    });
}

TIM_API int TIMMsgReportReaded(const char* conv_id, int32_t type, const char*, TIMCommCallback cb, const void* ud) {
    std::string id = cstr(conv_id);  // the message param ("" from the C#) is not needed: the whole conversation is read
    return submit("TIMMsgReportReaded", [=] {
        if (!logged_in(cb, ud)) return;
        int before = total_unread();
        std::vector<json> changed;
        auto it = me().convs.find({type, id});
        if (it != me().convs.end()) mark_read(it->second, changed);
        ok(cb, ud);
        conv_event(CONV_UPDATE, changed);
        unread_changed(before);
    });
}

TIM_API int TIMMsgMarkAllMessageAsRead(TIMCommCallback cb, const void* ud) {
    return submit("TIMMsgMarkAllMessageAsRead", [=] {
        if (!logged_in(cb, ud)) return;
        int before = total_unread();
        std::vector<json> changed;
        for (auto& kv : me().convs) mark_read(kv.second, changed);
        ok(cb, ud);
        conv_event(CONV_UPDATE, changed);
        unread_changed(before);
    });
}

TIM_API int TIMMsgGetMsgList(const char* conv_id, int32_t type, const char* json_get_msg_param, TIMCommCallback cb,
                             const void* ud) {
    std::string id = cstr(conv_id);
    json p;
    if (int rc = take(json_get_msg_param, p)) return rc;
    return submit("TIMMsgGetMsgList", [=] {
        if (!logged_in(cb, ud)) return;
        if (!valid_type(type)) return reply(cb, ud, ERR_INVALID_PARAMETERS, "invalid parameters");
        if (type == GROUP && !find_group(id)) return reply(cb, ud, ERR_GROUP_NOT_FOUND, "group not found");
        json out = json::array();
        auto it = me().convs.find({type, id});
        if (it != me().convs.end()) {
            auto& msgs = it->second.msgs;
            size_t end = msgs.size();
            auto last = p.find("msg_getmsglist_param_last_msg");  // "{}" (or null) means: from the newest
            if (last != p.end() && last->is_object() && !last->empty()) {
                end = 0;
                for (size_t i = 0; i < msgs.size(); i++) if (same_msg(msgs[i], *last)) end = i;
            }
            int64_t count = num(p, "msg_getmsglist_param_count", 20);
            if (count <= 0) count = 20;
            for (size_t k = end; k > 0 && (int64_t)out.size() < count; k--) out.push_back(msgs[k - 1]);  // newest first
        }
        ok(cb, ud, dump(out));
    });
}

TIM_API int TIMMsgListDelete(const char* conv_id, int32_t type, const char* json_msg_array, TIMCommCallback cb,
                             const void* ud) {
    std::string id = cstr(conv_id);
    json p;
    if (int rc = take(json_msg_array, p)) return rc;
    return submit("TIMMsgListDelete", [=] {
        if (!logged_in(cb, ud)) return;
        if (!p.is_array()) return reply(cb, ud, ERR_INVALID_PARAMETERS, "invalid parameters: message array");
        auto it = me().convs.find({type, id});
        size_t removed = 0;
        if (it != me().convs.end()) {
            auto& msgs = it->second.msgs;
            for (auto& loc : p)
                for (size_t i = 0; i < msgs.size(); i++)
                    if (same_msg(msgs[i], loc)) { msgs.erase(msgs.begin() + i); removed++; break; }
        }
        ok(cb, ud);
        if (removed) conv_event(CONV_UPDATE, {conv_json(it->second)});
    });
}

TIM_API int TIMMsgDownloadElemToPath(const char* json_download_elem_param, const char*, TIMCommCallback cb,
                                     const void* ud) {
    json p;
    if (int rc = take(json_download_elem_param, p)) return rc;
    return submit("TIMMsgDownloadElemToPath", [=] {
        if (!logged_in(cb, ud)) return;
        reply(cb, ud, ERR_INVALID_PARAMETERS, "nothing to download: the stand-in keeps no files");
    });
}

TIM_API int TIMMsgSetC2CReceiveMessageOpt(const char* json_identifier_array, int32_t opt, TIMCommCallback cb,
                                          const void* ud) {
    json ids;
    if (int rc = take(json_identifier_array, ids)) return rc;
    return submit("TIMMsgSetC2CReceiveMessageOpt", [=] {
        if (!logged_in(cb, ud)) return;
        if (!ids.is_array()) return reply(cb, ud, ERR_INVALID_PARAMETERS, "invalid parameters: identifier array");
        for (auto& i : ids) if (i.is_string()) me().c2c_opt[i.get<std::string>()] = opt;
        ok(cb, ud);
    });
}

TIM_API int TIMMsgSetGroupReceiveMessageOpt(const char* group_id, int32_t opt, TIMCommCallback cb, const void* ud) {
    std::string gid = cstr(group_id);
    return submit("TIMMsgSetGroupReceiveMessageOpt", [=] {
        if (!logged_in(cb, ud)) return;
        if (!find_group(gid)) return reply(cb, ud, ERR_GROUP_NOT_FOUND, "group not found");
        me().group_opt[gid] = opt;
        ok(cb, ud);
    });
}

// ---- groups
TIM_API int TIMGroupCreate(const char* json_group_create_param, TIMCommCallback cb, const void* ud) {
    json p;
    if (int rc = take(json_group_create_param, p)) return rc;
    return submit("TIMGroupCreate", [=] {
        State& s = S();
        if (!logged_in(cb, ud)) return;
        int type = (int)num(p, "create_group_param_group_type");
        std::string gid = str(p, "create_group_param_group_id");
        if (!gid.empty() && find_group(gid)) return reply(cb, ud, ERR_GROUP_ID_USED, "group id has been used");
        while (gid.empty() || find_group(gid))
            gid = "@TGS#" + (type == GROUP_AVCHATROOM ? std::string("a") : std::to_string(type + 1)) +
                  std::to_string(100000 + ++s.counter);
        Group& g = s.groups[gid];
        g.id = gid;
        g.type = type;
        g.name = str(p, "create_group_param_group_name", gid);
        g.notification = str(p, "create_group_param_notification");
        g.introduction = str(p, "create_group_param_introduction");
        g.face_url = str(p, "create_group_param_face_url");
        g.add_option = (int)num(p, "create_group_param_add_option", 2);
        if (int64_t max = num(p, "create_group_param_max_member_num")) g.max_members = max;
        if (p.contains("create_group_param_custom_info") && p["create_group_param_custom_info"].is_array())
            g.custom = p["create_group_param_custom_info"];
        g.owner = s.self;
        g.created = g.info_time = now();
        g.members.push_back({s.self, ROLE_OWNER, g.created, "", 0});
        auto arr = p.find("create_group_param_group_member_array");
        if (arr != p.end() && arr->is_array())
            for (auto& m : *arr) {
                std::string id = str(m, "group_member_info_identifier");
                int64_t r = num(m, "group_member_info_member_role");
                if (!id.empty() && !g.member(id))
                    g.members.push_back({id, r == ROLE_ADMIN || r == 300 ? ROLE_ADMIN : ROLE_NORMAL, g.created,
                                         str(m, "group_member_info_name_card"), 0});
            }
        ok(cb, ud, dump(json{{"create_group_result_groupid", gid}}));
    });
}

TIM_API int TIMGroupJoin(const char* group_id, const char*, TIMCommCallback cb, const void* ud) {
    std::string gid = cstr(group_id);
    return submit("TIMGroupJoin", [=] {
        if (!logged_in(cb, ud)) return;
        Group* g = find_group(gid);
        if (!g) return reply(cb, ud, ERR_GROUP_NOT_FOUND, "group not found");
        if (g->member(S().self)) return reply(cb, ud, ERR_ALREADY_MEMBER, "already a member of the group");
        g->members.push_back({S().self, ROLE_NORMAL, now(), "", 0});
        ok(cb, ud);
        group_tips(TIP_INVITE, *g, {S().self});
    });
}

TIM_API int TIMGroupQuit(const char* group_id, TIMCommCallback cb, const void* ud) {
    std::string gid = cstr(group_id);
    return submit("TIMGroupQuit", [=] {
        if (!logged_in(cb, ud)) return;
        Group* g = find_group(gid);
        if (!g) return reply(cb, ud, ERR_GROUP_NOT_FOUND, "group not found");
        Member* m = g->member(S().self);
        if (!m) return reply(cb, ud, ERR_NO_PERMISSION, "not a member of the group");
        if (m->role == ROLE_OWNER && g->type != GROUP_AVCHATROOM)
            return reply(cb, ud, ERR_OWNER_CANNOT_QUIT, "the group owner cannot quit the group");
        g->members.erase(g->members.begin() + (m - g->members.data()));
        ok(cb, ud);
    });
}

TIM_API int TIMGroupInviteMember(const char* json_group_invite_param, TIMCommCallback cb, const void* ud) {
    json p;
    if (int rc = take(json_group_invite_param, p)) return rc;
    return submit("TIMGroupInviteMember", [=] {
        if (!logged_in(cb, ud)) return;
        std::string gid = str(p, "group_invite_member_param_group_id");
        auto ids = p.find("group_invite_member_param_identifier_array");
        if (gid.empty() || ids == p.end() || !ids->is_array())
            return reply(cb, ud, ERR_INVALID_PARAMETERS, "invalid parameters: group_invite_member_param_*");
        Group* g = find_group(gid);
        if (!g) return reply(cb, ud, ERR_GROUP_NOT_FOUND, "group not found");
        if (!g->member(S().self)) return reply(cb, ud, ERR_NO_PERMISSION, "not a member of the group");
        json out = json::array();
        std::vector<std::string> added;
        for (auto& i : *ids) {
            if (!i.is_string()) continue;
            std::string id = i.get<std::string>();
            int result = 2;  // HandleGroupMemberResult: 0 failed, 1 done, 2 already a member
            if (!g->member(id)) {
                g->members.push_back({id, ROLE_NORMAL, now(), "", 0});
                added.push_back(id);
                result = 1;
            }
            out.push_back({{"group_invite_member_result_identifier", id}, {"group_invite_member_result_result", result}});
        }
        ok(cb, ud, dump(out));
        group_tips(TIP_INVITE, *g, added);
    });
}

TIM_API int TIMGroupDeleteMember(const char* json_group_delete_param, TIMCommCallback cb, const void* ud) {
    json p;
    if (int rc = take(json_group_delete_param, p)) return rc;
    return submit("TIMGroupDeleteMember", [=] {
        if (!logged_in(cb, ud)) return;
        std::string gid = str(p, "group_delete_member_param_group_id");
        auto ids = p.find("group_delete_member_param_identifier_array");
        if (gid.empty() || ids == p.end() || !ids->is_array())
            return reply(cb, ud, ERR_INVALID_PARAMETERS, "invalid parameters: group_delete_member_param_*");
        Group* g = find_group(gid);
        if (!g) return reply(cb, ud, ERR_GROUP_NOT_FOUND, "group not found");
        Member* mine = g->member(S().self);
        if (!mine || mine->role == ROLE_NORMAL) return reply(cb, ud, ERR_NO_PERMISSION, "no permission to remove members");
        json out = json::array();
        std::vector<std::string> removed;
        for (auto& i : *ids) {
            if (!i.is_string()) continue;
            std::string id = i.get<std::string>();
            Member* m = g->member(id);
            int result = 0;
            if (m && m->role != ROLE_OWNER && id != S().self) {
                g->members.erase(g->members.begin() + (m - g->members.data()));
                removed.push_back(id);
                result = 1;
            }
            out.push_back({{"group_delete_member_result_identifier", id}, {"group_delete_member_result_result", result}});
        }
        ok(cb, ud, dump(out));
        group_tips(TIP_KICK, *g, removed);
    });
}

TIM_API int TIMGroupGetJoinedGroupList(TIMCommCallback cb, const void* ud) {
    return submit("TIMGroupGetJoinedGroupList", [=] {
        if (!logged_in(cb, ud)) return;
        json out = json::array();
        for (auto& kv : S().groups) if (kv.second.member(S().self)) out.push_back(group_base_json(kv.second));
        ok(cb, ud, dump(out));
    });
}

TIM_API int TIMGroupGetGroupInfoList(const char* json_group_getinfo_param, TIMCommCallback cb, const void* ud) {
    json ids;
    if (int rc = take(json_group_getinfo_param, ids)) return rc;
    return submit("TIMGroupGetGroupInfoList", [=] {
        if (!logged_in(cb, ud)) return;
        if (!ids.is_array()) return reply(cb, ud, ERR_INVALID_PARAMETERS, "invalid parameters: group id array");
        json out = json::array();
        for (auto& i : ids) {
            std::string gid = i.is_string() ? i.get<std::string>() : "";
            Group* g = find_group(gid);
            Group blank;  // an unknown group still gets every key IMGalvivelService reads
            blank.id = gid;
            blank.add_option = 0;
            blank.max_members = 0;
            out.push_back({{"get_groups_info_result_code", g ? 0u : (uint32_t)ERR_GROUP_NOT_FOUND},
                           {"get_groups_info_result_desc", g ? "" : "group not found"},
                           {"get_groups_info_result_info", group_info_json(g ? *g : blank)}});
        }
        ok(cb, ud, dump(out));
    });
}

TIM_API int TIMGroupModifyGroupInfo(const char* json_group_modifyinfo_param, TIMCommCallback cb, const void* ud) {
    json p;
    if (int rc = take(json_group_modifyinfo_param, p)) return rc;
    return submit("TIMGroupModifyGroupInfo", [=] {
        if (!logged_in(cb, ud)) return;
        Group* g = find_group(str(p, "group_modify_info_param_group_id"));
        if (!g) return reply(cb, ud, ERR_GROUP_NOT_FOUND, "group not found");
        if (!g->member(S().self)) return reply(cb, ud, ERR_NO_PERMISSION, "not a member of the group");
        apply_modify(*g, p);
        ok(cb, ud, dump(group_info_json(*g)));  // IMGalvivelService.GroupModifyGroupInfo parses the group back
    });
}

TIM_API int TIMGroupGetMemberInfoList(const char* json_group_getmeminfos_param, TIMCommCallback cb, const void* ud) {
    json p;
    if (int rc = take(json_group_getmeminfos_param, p)) return rc;
    return submit("TIMGroupGetMemberInfoList", [=] {
        if (!logged_in(cb, ud)) return;
        Group* g = find_group(str(p, "group_get_members_info_list_param_group_id"));
        if (!g) return reply(cb, ud, ERR_GROUP_NOT_FOUND, "group not found");
        if (!g->member(S().self)) return reply(cb, ud, ERR_NO_PERMISSION, "not a member of the group");
        size_t start = (size_t)std::max<int64_t>(0, num(p, "group_get_members_info_list_param_next_seq"));
        size_t end = std::min(g->members.size(), start + MEMBER_PAGE);
        json arr = json::array();
        for (size_t i = start; i < end; i++) arr.push_back(member_json(g->members[i]));
        ok(cb, ud, dump(json{{"group_get_member_info_list_result_next_seq", end < g->members.size() ? end : 0},
                             {"group_get_member_info_list_result_info_array", arr}}));
    });
}

TIM_API int TIMGroupSetGroupAttributes(const char* group_id, const char* json_group_attributes, TIMCommCallback cb,
                                       const void* ud) {
    std::string gid = cstr(group_id);
    json p;
    if (int rc = take(json_group_attributes, p)) return rc;
    return submit("TIMGroupSetGroupAttributes", [=] {
        if (!logged_in(cb, ud)) return;
        Group* g = find_group(gid);
        if (!g) return reply(cb, ud, ERR_GROUP_NOT_FOUND, "group not found");
        if (!g->member(S().self)) return reply(cb, ud, ERR_NO_PERMISSION, "not a member of the group");
        if (!p.is_array()) return reply(cb, ud, ERR_INVALID_PARAMETERS, "invalid parameters: attribute array");
        for (auto& e : p) {  // SDK-style {group_attribute_key, _value}, or the TIMSetGroupInfo list the C# sends
            if (e.contains("group_attribute_key")) g->attrs[str(e, "group_attribute_key")] = str(e, "group_attribute_value");
            else apply_modify(*g, e);
        }
        ok(cb, ud, dump(group_info_json(*g)));  // IMGalvivelService.SetGroupAttribute parses the group back
    });
}

// ---- profiles
TIM_API int TIMProfileGetUserProfileList(const char* json_param, TIMCommCallbackIntData cb, const void* user_data) {
    json p;
    if (int rc = take(json_param, p)) return rc;
    int32_t ud = (int32_t)(intptr_t)user_data;  // the C# callback takes its user data back as an int
    return submit("TIMProfileGetUserProfileList", [=] {
        if (!logged_in(cb, ud)) return;
        auto ids = p.find("identifierArr");  // what TImSdkService sends; the SDK's own key is the second
        if (ids == p.end()) ids = p.find("friendship_getprofilelist_param_identifier_array");
        if (ids == p.end() || !ids->is_array())
            return reply(cb, ud, ERR_INVALID_PARAMETERS, "invalid parameters: identifier array");
        json out = json::array();
        for (auto& i : *ids)
            if (i.is_string() && !i.get<std::string>().empty()) out.push_back(user(i.get<std::string>()).profile);
        ok(cb, ud, dump(out));
    });
}

TIM_API int TIMProfileModifySelfUserProfile(const char* json_param, TIMCommCallback cb, const void* ud) {
    json p;
    if (int rc = take(json_param, p)) return rc;
    return submit("TIMProfileModifySelfUserProfile", [=] {
        if (!logged_in(cb, ud)) return;
        if (!p.is_object()) return reply(cb, ud, ERR_INVALID_PARAMETERS, "invalid parameters");
        json& prof = me().profile;
        for (auto& kv : p.items()) {
            std::string k = kv.key();
            for (auto& ch : k) ch = (char)std::tolower((unsigned char)ch);
            std::string field = k == "timprofileaddpermission" ? "user_profile_add_permission"
                                : k.rfind("user_profile_item_", 0) == 0 ? "user_profile_" + k.substr(18) : "";
            if (prof.contains(field) && field != "user_profile_identifier") prof[field] = kv.value();
        }
        ok(cb, ud);
    });
}

// ---- friendship

TIM_API int TIMFriendshipGetFriendProfileList(TIMCommCallback cb, const void* ud) {
    return submit("TIMFriendshipGetFriendProfileList", [=] {
        if (!logged_in(cb, ud)) return;
        json out = json::array();
        for (auto& kv : me().friends)
            out.push_back({{"friend_profile_identifier", kv.first}, {"friend_profile_remark", kv.second.remark},
                           {"friend_profile_group_name_array", kv.second.groups},
                           {"friend_profile_add_source", kv.second.source},
                           {"friend_profile_add_wording", kv.second.wording},
                           {"friend_profile_add_time", kv.second.time},
                           {"friend_profile_user_profile", user(kv.first).profile},
                           {"friend_profile_custom_string_array", json::array()}});
        ok(cb, ud, dump(out));
    });
}

TIM_API int TIMFriendshipAddFriend(const char* json_param, TIMCommCallback cb, const void* ud) {
    json p;
    if (int rc = take(json_param, p)) return rc;
    return submit("TIMFriendshipAddFriend", [=] {
        if (!logged_in(cb, ud)) return;
        std::string id = str(p, "friendship_add_friend_param_identifier");
        if (id.empty() || id == S().self) return reply(cb, ud, ERR_INVALID_PARAMETERS, "invalid parameters: identifier");
        befriend(id, str(p, "friendship_add_friend_param_remark"), str(p, "friendship_add_friend_param_add_source"),
                 str(p, "friendship_add_friend_param_add_wording"), str(p, "friendship_add_friend_param_group_name"));
        ok(cb, ud, dump(friend_result(id)));
        emit("on add friend", S().l.friend_add, json::array({id}));
    });
}

TIM_API int TIMFriendshipHandleFriendAddRequest(const char* json_param, TIMCommCallback cb, const void* ud) {
    json p;
    if (int rc = take(json_param, p)) return rc;
    return submit("TIMFriendshipHandleFriendAddRequest", [=] {
        if (!logged_in(cb, ud)) return;
        std::string id = str(p, "friend_response_identifier");
        if (id.empty() || id == S().self) return reply(cb, ud, ERR_INVALID_PARAMETERS, "invalid parameters: identifier");
        befriend(id, str(p, "friend_response_remark"), "", "", str(p, "friend_response_group_name"));
        ok(cb, ud, dump(friend_result(id)));
        emit("on add friend", S().l.friend_add, json::array({id}));
    });
}

TIM_API int TIMFriendshipModifyFriendProfile(const char* json_param, TIMCommCallback cb, const void* ud) {
    json p;
    if (int rc = take(json_param, p)) return rc;
    return submit("TIMFriendshipModifyFriendProfile", [=] {
        if (!logged_in(cb, ud)) return;
        // TImSdkService sends {identifier, json_modify_friend_info_param}; the SDK's own keys are accepted too
        std::string id = str(p, "identifier", str(p, "friendship_modify_friend_profile_param_identifier"));
        json item = p.contains("json_modify_friend_info_param") ? p["json_modify_friend_info_param"]
                    : p.value("friendship_modify_friend_profile_param_item", json::object());
        auto it = me().friends.find(id);
        if (it == me().friends.end()) return reply(cb, ud, ERR_INVALID_PARAMETERS, "not a friend");
        if (item.contains("friend_profile_item_remark")) it->second.remark = str(item, "friend_profile_item_remark");
        if (item.contains("friend_profile_item_group_name_array") && item["friend_profile_item_group_name_array"].is_array())
            it->second.groups = item["friend_profile_item_group_name_array"];
        ok(cb, ud);
        emit("update friend profile", S().l.friend_update,
             json::array({{{"friend_profile_update_identifier", id}, {"friend_profile_update_item", item}}}));
    });
}

TIM_API int TIMFriendshipDeleteFriend(const char* json_param, TIMCommCallback cb, const void* ud) {
    json p;
    if (int rc = take(json_param, p)) return rc;
    return submit("TIMFriendshipDeleteFriend", [=] {
        if (!logged_in(cb, ud)) return;
        auto ids = p.find("friendship_delete_friend_param_identifier_array");
        if (ids == p.end() || !ids->is_array())
            return reply(cb, ud, ERR_INVALID_PARAMETERS, "invalid parameters: identifier array");
        json out = json::array(), gone = json::array();
        for (auto& i : *ids) {
            if (!i.is_string()) continue;
            std::string id = i.get<std::string>();
            if (me().friends.erase(id)) gone.push_back(id);
            user(id).friends.erase(S().self);
            out.push_back(friend_result(id));
        }
        ok(cb, ud, dump(out));
        if (!gone.empty()) emit("on delete friend", S().l.friend_del, gone);
    });
}

TIM_API int TIMFriendshipGetPendencyList(const char* json_param, TIMCommCallback cb, const void* ud) {
    json p;
    if (int rc = take(json_param, p)) return rc;
    return submit("TIMFriendshipGetPendencyList", [=] {
        if (!logged_in(cb, ud)) return;
        // requests are never pending here: friends are added both ways at once
        ok(cb, ud, dump(json{{"pendency_page_start_time", 0}, {"pendency_page_unread_num", 0},
                             {"pendency_page_current_seq", 0}, {"pendency_page_pendency_info_array", json::array()}}));
    });
}

}  // extern "C"
