// STAND-IN for CefSharp (the Chromium renderer, which cannot run here): JavaScript binding. The repository keeps the
// objects the app binds (name -> object). There is no page to call them, so the stand-in ChromiumWebBrowser takes a
// page-side call typed in its call box (or given to RunPageCall), e.g.
//   GalvivelJsApi.webCallAppV2('{"command":"getAppInfo","sn":"1","args":{}}')
// which PageCall parses and Invoke runs on the bound object by reflection: method name matched case-insensitively
// (CefSharp camel-cases .NET names for the page), arguments (strings, numbers, true/false, null/undefined, object or
// array literals handed over as their text) converted to the parameters' types.
// Users: 012 forms (FrmMain, FrmNewPage, FrmLogin, FrmLoginNoTab, FrmLoginReverseTimeCapsule, FrmVerifyBox,
// FrmInsuranceMain, FrmLrtcMainWindow, FrmCallingWindow, FrmCloudConsultInquiry, PCFrmBroadcast, LWebBrowserVlcPlayer):
// JavascriptObjectRepository.Settings.LegacyBindingEnabled, JavascriptObjectRepository.Register(name, obj, isAsync[, options]),
// BindingOptions.DefaultBinder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading.Tasks;

namespace CefSharp
{
    /// <summary>The objects bound to a browser's pages.</summary>
    public interface IJavascriptObjectRepository
    {
        JavascriptBindingSettings Settings { get; }
        void Register(string name, object objectToBind, bool isAsync = true, BindingOptions options = null);
    }

    /// <summary>LegacyBindingEnabled: bound objects are on the page without CefSharp.BindObjectAsync (stand-in: always).</summary>
    public class JavascriptBindingSettings
    {
        public bool LegacyBindingEnabled { get; set; }
    }

    /// <summary>How bound methods get their arguments (stand-in: always the default conversion).</summary>
    public class BindingOptions
    {
        public static BindingOptions DefaultBinder { get; } = new BindingOptions();
    }

    internal sealed class JavascriptObjectRepository : IJavascriptObjectRepository
    {
        private readonly Dictionary<string, object> objects = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        private readonly Action<string> log;

        public JavascriptObjectRepository(Action<string> log) => this.log = log;

        public JavascriptBindingSettings Settings { get; } = new JavascriptBindingSettings();

        public void Register(string name, object objectToBind, bool isAsync = true, BindingOptions options = null)
        {
            lock (objects) objects.Add(name, objectToBind ?? throw new ArgumentNullException(nameof(objectToBind))); // a name twice: ArgumentException
            log($"bound {name} -> {objectToBind.GetType().FullName}; type a page call below, e.g. {name}.method('text', 1)");
        }

        /// <summary>Runs a page call on the calling thread; returns the method's result (a Task is waited for); throws
        /// FormatException for an unreadable call and what the method threw.</summary>
        public object Invoke(string text)
        {
            var call = new PageCall(text);
            object target;
            lock (objects)
            {
                if (!objects.TryGetValue(call.ObjectName, out target)) throw new MissingMemberException($"ReferenceError: {call.ObjectName} is not defined (bound: {string.Join(", ", objects.Keys)})");
            }
            var method = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .FirstOrDefault(m => string.Equals(m.Name, call.MethodName, StringComparison.OrdinalIgnoreCase) && m.GetParameters().Length == call.Args.Count)
                ?? throw new MissingMethodException($"TypeError: {call.ObjectName}.{call.MethodName} taking {call.Args.Count} argument(s) is not a function");
            var args = method.GetParameters().Select((p, i) => Convert(call.Args[i], p.ParameterType)).ToArray();
            object result;
            try
            {
                result = method.Invoke(target, args);
            }
            catch (TargetInvocationException ex) when (ex.InnerException != null)
            {
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                throw;
            }
            if (!(result is Task task)) return result;
            task.GetAwaiter().GetResult();
            return method.ReturnType.IsGenericType ? task.GetType().GetProperty("Result").GetValue(task) : null;
        }

        /// <summary>A JavaScript value (string, double, bool, null, literal text) as a parameter's type.</summary>
        private static object Convert(object value, Type type)
        {
            var target = Nullable.GetUnderlyingType(type) ?? type;
            if (value == null) return type.IsValueType && target == type ? Activator.CreateInstance(type) : null;
            if (type.IsInstanceOfType(value)) return value;
            if (target == typeof(string)) return value is bool b ? (b ? "true" : "false") : System.Convert.ToString(value, CultureInfo.InvariantCulture);
            return System.Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>A page-side call `[window.]name.method(arg, ...)[;]`.</summary>
    internal sealed class PageCall
    {
        private readonly string s;
        private int i;

        public PageCall(string text)
        {
            s = (text ?? "").Trim();
            if (s.StartsWith("window.")) i = 7;
            ObjectName = Name();
            Expect('.');
            MethodName = Name();
            Expect('(');
            if (Peek() != ')')
            {
                do Args.Add(Value());
                while (TryTake(','));
            }
            Expect(')');
            TryTake(';');
            if (Peek() != '\0') throw new FormatException($"unexpected text at {i} in: {s}");
        }

        public string ObjectName { get; }
        public string MethodName { get; }
        public List<object> Args { get; } = new List<object>();

        /// <summary>The next character after white space ('\0' at the end).</summary>
        private char Peek()
        {
            while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
            return i < s.Length ? s[i] : '\0';
        }

        private bool TryTake(char c)
        {
            if (Peek() != c) return false;
            i++;
            return true;
        }

        private void Expect(char c)
        {
            if (!TryTake(c)) throw new FormatException($"expected '{c}' at {i} in: {s}");
        }

        private string Name()
        {
            Peek();
            int start = i;
            while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '_' || s[i] == '$')) i++;
            return i > start ? s.Substring(start, i - start) : throw new FormatException($"expected a name at {start} in: {s}");
        }

        /// <summary>'text' or "text", {...} or [...] (as its text), true, false, null, undefined or a number.</summary>
        private object Value()
        {
            char c = Peek();
            if (c == '\'' || c == '"') return QuotedString();
            if (c == '{' || c == '[')
            {
                int start = i, depth = 0;
                do
                {
                    if (s[i] == '\'' || s[i] == '"') { QuotedString(); continue; }
                    depth += s[i] == '{' || s[i] == '[' ? 1 : s[i] == '}' || s[i] == ']' ? -1 : 0;
                    i++;
                } while (depth > 0 && i < s.Length);
                return depth == 0 ? s.Substring(start, i - start) : throw new FormatException("unclosed { or [ in: " + s);
            }
            var word = s.Substring(i).Split(',', ')', ' ')[0];
            i += word.Length;
            if (word == "true" || word == "false") return word == "true";
            if (word == "null" || word == "undefined") return null;
            if (double.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out var number)) return number;
            throw new FormatException($"cannot read the value '{word}' (write 'text', 1, true, null or {{...}})");
        }

        private string QuotedString()
        {
            char quote = s[i++];
            var sb = new StringBuilder();
            while (i < s.Length && s[i] != quote)
            {
                char c = s[i++];
                if (c != '\\' || i >= s.Length) sb.Append(c);
                else if (s[i] == 'u' && i + 5 <= s.Length) { sb.Append((char)System.Convert.ToInt32(s.Substring(i + 1, 4), 16)); i += 5; }
                else { c = s[i++]; sb.Append(c == 'n' ? '\n' : c == 'r' ? '\r' : c == 't' ? '\t' : c); }
            }
            if (i++ >= s.Length) throw new FormatException("unclosed string in: " + s);
            return sb.ToString();
        }
    }
}
