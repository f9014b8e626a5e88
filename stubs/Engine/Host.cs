// The Unity stand-in's host (not Unity's API): runs frames and takes typed commands, one a line,
// in place of a mouse and keyboard, and prints the screen as text.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>Reads commands until the input ends.</summary>
        public static void Run(TextReader input, TextWriter output)
        {
            Settle();
            string line;
            while ((line = input.ReadLine()) != null)
            {
                if (line.Trim().Length == 0) continue;
                output.Write(Execute(line));
            }
        }

        /// <summary>Runs frames until no download is pending and 5 simulated seconds have passed.</summary>
        public static void Settle()
        {
            Runtime.RunSeconds(5);
            while (Runtime.DownloadPending) Runtime.RunFrame();
        }

        /// <summary>Carries out one command and returns what it prints.</summary>
        public static string Execute(string line)
        {
            var parts = line.Trim().Split(' ', 2);
            string verb = parts[0], rest = parts.Length > 1 ? parts[1] : "";
            string result = "";
            try
            {
                switch (verb)
                {
                    case "click": result = Click(rest); break;
                    case "type": result = Type(rest); break;
                    case "pick": result = Pick(rest); break;
                    case "wait": Runtime.RunSeconds(float.Parse(rest, CultureInfo.InvariantCulture)); break;
                    case "show": result = Show(); break;
                    default: return "unknown command: " + verb + "\n";
                }
            }
            catch (Exception e)
            {
                Runtime.Log(e);
            }
            Settle();
            return result;
        }

        static string Click(string label)
        {
            var button = Runtime.Walk(Runtime.Roots).Where(g => g.activeInHierarchy)
                .Select(g => g.GetComponent<Button>())
                .FirstOrDefault(b => b != null && b.interactable && (b.name == label ||
                    b.transform.children.Any(c => c.GetComponent<Text>()?.text == label)));
            if (button == null) return "no button: " + label + "\n";
            button.onClick.Invoke();
            return "";
        }

        static GameObject Active(string name) => Runtime.Walk(Runtime.Roots).FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        static string Type(string rest)
        {
            var parts = rest.Split(' ', 2);
            var field = Active(parts[0])?.GetComponent<InputField>();
            if (field == null) return "no input field: " + parts[0] + "\n";
            field.text = parts.Length > 1 ? parts[1] : "";
            return "";
        }

        static string Pick(string rest)
        {
            var parts = rest.Split(' ');
            var dropdown = Active(parts[0])?.GetComponent<Dropdown>();
            if (dropdown == null || parts.Length < 2) return "no dropdown: " + parts[0] + "\n";
            dropdown.Pick(int.Parse(parts[1]));
            return "";
        }

        /// <summary>Every active object in hierarchy order, indented by depth, with what it shows.</summary>
        public static string Show()
        {
            var text = new StringBuilder();
            void Print(GameObject g, int depth)
            {
                if (!g.activeSelf) return;
                text.Append(new string(' ', depth * 2)).Append(g.name);
                foreach (var c in g.components)
                {
                    switch (c)
                    {
                        case Text t: text.Append(" \"").Append(t.text).Append('"'); break;
                        case Button b: text.Append(b.interactable ? " [button]" : " [button, not interactable]"); break;
                        case InputField f: text.Append(" [input: ").Append(f.text).Append(']'); break;
                        case Dropdown d: text.Append(" [dropdown: ").Append(d.options.Count > d.value ? d.options[d.value].text : "").Append(']'); break;
                        case Slider s: text.Append(" [slider ").Append(s.value.ToString("0", CultureInfo.InvariantCulture)).Append('/').Append(s.maxValue.ToString("0", CultureInfo.InvariantCulture)).Append(']'); break;
                        case Image i when i.sprite: text.Append(" [image: ").Append(i.sprite.name).Append(']'); break;
                        case UMPUIExample p: text.Append(" [player: ").Append(p.State).Append(']'); break;
                    }
                }
                text.Append('\n');
                foreach (var child in g.transform.children.ToList()) Print(child.gameObject, depth + 1);
            }
            foreach (var root in Runtime.Roots) Print(root, 0);
            return text.ToString();
        }
    }
}
