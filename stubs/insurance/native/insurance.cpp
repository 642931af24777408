/*
 * Stand-in for the medical-insurance vendor libraries NationECCode.dll (electronic voucher) and HeaSecReadInfo.dll
 * (social-security card reader), built as libinsurance.so for Mono. There is no card reader and no insurance centre
 * here: a card read returns the card in the "reader", i.e. the first entry of insurance-cards.json beside this library,
 * and an electronic-voucher transaction is forwarded as an HTTP POST to the URL the caller gives (the insurance-centre
 * stand-in in stubs/gateway). Written from the callers in src/Galvivel.Windows.MedicalInsurance (NeusoftDll.cs).
 */
#include <nlohmann/json.hpp>

#include <arpa/inet.h>
#include <dlfcn.h>
#include <netdb.h>
#include <sys/socket.h>
#include <unistd.h>

#include <cstring>
#include <fstream>
#include <string>

using json = nlohmann::json;

#define API extern "C" __attribute__((visibility("default")))

// StringBuilder 的缓冲区：调用方 new StringBuilder(2048)，最多写入 2047 字节
static void put(char* out, const std::string& s, size_t cap = 2047) {
    if (!out) return;
    size_t n = std::min(s.size(), cap);
    memcpy(out, s.data(), n);
    out[n] = 0;
}

static json card_in_reader() {
    Dl_info info;
    dladdr((void*)&card_in_reader, &info);
    std::string dir = info.dli_fname;
    dir = dir.substr(0, dir.find_last_of('/') + 1);
    std::ifstream f(dir + "insurance-cards.json");
    if (!f) return json();
    json cards = json::parse(f, nullptr, false);
    return cards.is_array() && !cards.empty() ? cards[0] : json();
}

// ---- HeaSecReadInfo.dll
API int Init(const char* init_info, char* out) {
    json in = json::parse(init_info ? init_info : "", nullptr, false);
    if (in.is_discarded()) { put(out, "初始化参数格式错误"); return -1; }
    put(out, "初始化成功");
    return 0;
}

API int GetClientID(char* out) {
    char host[256] = {0};
    gethostname(host, sizeof host - 1);
    put(out, std::string("STANDIN-") + host);
    return 0;
}

// 卡信息：行政区划|社会保障号码|卡号|凭证类型|证件类型|姓名|卡识别码
API int ReadCardBas(char* card_info, char* busi_card_info) {
    json c = card_in_reader();
    if (c.is_null()) { put(card_info, "读卡器中没有卡"); return -1; }
    auto s = [&](const char* k) { return c.value(k, std::string()); };
    put(card_info, s("insuplc_admdvs") + "|" + s("certno") + "|" + s("card_no") + "|" + s("mdtrt_cert_type") + "|" +
                       s("psn_cert_type") + "|" + s("psn_name") + "|" + s("card_sn"));
    put(busi_card_info, c.dump(), 8191);
    return 0;
}

// ---- NationECCode.dll：把交易报文 POST 给 url，返回应答正文
API int NationEcTrans(const char* url, const char* input, char* output) {
    std::string u = url ? url : "", body = input ? input : "";
    if (u.rfind("http://", 0) != 0) { put(output, R"({"code":-1,"message":"只支持http地址"})"); return -1; }
    std::string rest = u.substr(7), hostport = rest.substr(0, rest.find('/')), path = rest.find('/') == std::string::npos ? "/" : rest.substr(rest.find('/'));
    std::string host = hostport.substr(0, hostport.find(':')), port = hostport.find(':') == std::string::npos ? "80" : hostport.substr(hostport.find(':') + 1);
    addrinfo hints{}, *res = nullptr;
    hints.ai_socktype = SOCK_STREAM;
    if (getaddrinfo(host.c_str(), port.c_str(), &hints, &res) != 0) { put(output, R"({"code":-1,"message":"无法解析地址"})"); return -1; }
    int fd = socket(res->ai_family, res->ai_socktype, res->ai_protocol);
    bool ok = fd >= 0 && connect(fd, res->ai_addr, res->ai_addrlen) == 0;
    freeaddrinfo(res);
    if (!ok) { if (fd >= 0) close(fd); put(output, R"({"code":-1,"message":"连接失败"})"); return -1; }
    std::string req = "POST " + path + " HTTP/1.0\r\nHost: " + hostport + "\r\nContent-Type: application/json; charset=utf-8\r\nContent-Length: " +
                      std::to_string(body.size()) + "\r\n\r\n" + body;
    send(fd, req.data(), req.size(), 0);
    std::string resp;
    char buf[4096];
    for (ssize_t n; (n = recv(fd, buf, sizeof buf, 0)) > 0;) resp.append(buf, n);
    close(fd);
    size_t head = resp.find("\r\n\r\n");
    put(output, head == std::string::npos ? resp : resp.substr(head + 4));
    return resp.find(" 200 ") != std::string::npos ? 0 : -1;
}
