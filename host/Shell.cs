// The host's commands, in place of the screen and the touch: show, click, type, wait, quit.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Turns each text command into engine input: it finds objects by name in the live scene tree,
    /// sends them NGUI's messages directly, and advances the virtual clock so their effects run
    /// before the next command.
    /// </summary>
    public sealed class Shell
    {
        // Virtual seconds that run after a click or a typed text, so that its effects show.
        private const float SettleSeconds = 0.1f;

        /// <summary>
        /// Receives the usage line, every lookup error and the tree printed by show.
        /// </summary>
        private readonly TextWriter m_Out;

        public Shell(TextWriter output)
        {
            m_Out = output;
        }

        // Runs one command line; returns false on "quit".
        public bool Execute(string line)
        {
            // Splitting into at most three parts keeps the spaces inside a type command's text, so
            // "type Input hello world" gives the text "hello world". Two spaces in a row produce
            // an empty part.
            string[] parts = line.Trim().Split(new[] { ' ' }, 3);
            // A command with too few arguments, or an unknown word, breaks out of the switch and
            // falls through to the usage line. That path still returns true, so the session goes
            // on.
            switch (parts[0])
            {
                case "":
                    return true;
                case "quit":
                    return false;
                case "show":
                    m_Out.Write(Show());
                    return true;
                case "wait":
                    if (parts.Length < 2)
                    {
                        break;
                    }
                    // Number throws on text that is not a number, and Execute does not catch it.
                    EngineLoop.Run(Number(parts[1]));
                    return true;
                case "click":
                    if (parts.Length < 2)
                    {
                        break;
                    }
                    // Taking everything after "click " instead of parts[1] lets the name or path
                    // contain spaces, such as "UI Root/Panel_Main".
                    Click(line.Trim().Substring(6).Trim());
                    return true;
                case "press":
                    // press splits on every space, so its name cannot contain spaces. Arguments
                    // after the fourth are ignored.
                    string[] args = line.Trim().Split(' ');
                    if (args.Length < 5)
                    {
                        break;
                    }
                    Press(args[1], Number(args[2]), Number(args[3]), Number(args[4]));
                    return true;
                case "drag":
                    string[] ends = line.Trim().Split(' ');
                    if (ends.Length < 3)
                    {
                        break;
                    }
                    Drag(ends[1], ends[2]);
                    return true;
                case "type":
                    if (parts.Length < 2)
                    {
                        break;
                    }
                    // A literal backslash followed by n becomes a line break. With no text given,
                    // the input is set to an empty string.
                    Type(parts[1], parts.Length > 2 ? parts[2].Replace("\\n", "\n") : "");
                    return true;
            }
            m_Out.WriteLine("commands: show | click NAME | press NAME DX DY SECONDS | drag NAME ONTO | type NAME TEXT | wait SECONDS | quit");
            return true;
        }

        // The active UI: one line an object, indented under its parent, with a label's text, an input's or slider's
        // value, a sprite's, texture's or renderer's texture name, and "(click)" where a click does something.
        public string Show()
        {
            StringBuilder sb = new StringBuilder();
            // Roots are printed in the order EngineLoop gives them, each one depth-first.
            foreach (GameObject root in EngineLoop.Roots)
            {
                Print(root, 0, sb);
            }
            return sb.ToString();
        }

        // NGUI neither draws nor touches a widget that is faded out, nor what lies under it.
        private static bool Visible(GameObject go)
        {
            UIWidget widget = go.GetComponent<UIWidget>();
            // An object without a widget counts as visible whenever it is active in the hierarchy.
            // A widget counts as faded out at alpha 0.001 or below.
            return go.activeInHierarchy && (widget == null || widget.alpha > 0.001f);
        }

        private static void Print(GameObject go, int depth, StringBuilder sb)
        {
            // Returning here leaves out the whole subtree, the same way a hidden parent hides its
            // children.
            if (!Visible(go))
            {
                return;
            }
            sb.Append(' ', depth * 2).Append(go.name);
            UIInput input = go.GetComponent<UIInput>();
            UILabel label = go.GetComponent<UILabel>();
            UISprite sprite = go.GetComponent<UISprite>();
            UITexture texture = go.GetComponent<UITexture>();
            UIEventListener listener = go.GetComponent<UIEventListener>();
            UISlider slider = go.GetComponent<UISlider>();
            // Only one value is shown per object: an input's value wins over a slider's, which
            // wins over an enabled label's text.
            if (input != null)
            {
                sb.Append(" [").Append(input.value).Append(']');
            }
            else if (slider != null)
            {
                // The invariant culture always prints a slider at half as 0.5, with a dot,
                // whatever the machine's locale.
                sb.Append(" [").Append(slider.value.ToString(System.Globalization.CultureInfo.InvariantCulture)).Append(']');
            }
            else if (label != null && label.enabled)
            {
                sb.Append(" \"").Append(label.text).Append('"');
            }
            // A sprite with an empty name adds nothing to the line.
            if (sprite != null && sprite.enabled && sprite.spriteName != "")
            {
                sb.Append(" <").Append(sprite.spriteName).Append('>');
            }
            if (texture != null && texture.enabled && texture.mainTexture != null)
            {
                sb.Append(" <").Append(texture.mainTexture.name).Append('>');
            }
            Renderer renderer = go.GetComponent<Renderer>();
            if (renderer != null && renderer.sharedMaterial.mainTexture != null)
            {
                sb.Append(" <").Append(renderer.sharedMaterial.mainTexture.name).Append('>');
            }
            RoleBase role = go.GetComponent<RoleBase>();
            if (role != null)
            {
                // Appends the role's tX and tY after "@", then roleDir, as in " @12,7 " followed
                // by the direction's name.
                sb.Append(" @").Append(role.tX).Append(',').Append(role.tY).Append(' ').Append(role.roleDir);
            }
            PlayerControl player = role as PlayerControl;
            if (player != null)
            {
                // Only the player's role reaches this line. It adds playState, and " run" while
                // bRun is set.
                sb.Append(' ').Append(player.playState).Append(player.bRun ? " run" : "");
            }
            // The tags appear only when the listener's delegates are assigned. An object that
            // handles OnClick through its own method gets no tag.
            if (listener != null && listener.onClick != null)
            {
                sb.Append(" (click)");
            }
            if (listener != null && listener.onPress != null)
            {
                sb.Append(" (press)");
            }
            sb.Append('\n');
            // Children follow in transform order, indented two spaces deeper per level.
            foreach (Transform child in go.transform)
            {
                Print(child.gameObject, depth + 1, sb);
            }
        }

        // The active objects whose name, or whose path's end, is the given name or path.
        private static List<GameObject> Find(string nameOrPath)
        {
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject root in EngineLoop.Roots)
            {
                Collect(root, "", nameOrPath, found);
            }
            return found;
        }

        private static void Collect(GameObject go, string parentPath, string nameOrPath, List<GameObject> found)
        {
            if (!Visible(go))
            {
                return;
            }
            // Paths are built with a leading slash, such as "/UI Root/Panel_Main/Btn".
            string path = parentPath + "/" + go.name;
            // Only whole segments match. "Btn", "/Btn" and "Panel_Main/Btn" all match "/UI
            // Root/Panel_Main/Btn", but "Btn" does not match "/UI Root/OkBtn".
            if (path.EndsWith("/" + nameOrPath.TrimStart('/')))
            {
                found.Add(go);
            }
            // The search goes on after a match, so descendants whose path ends the same way are
            // collected too.
            foreach (Transform child in go.transform)
            {
                Collect(child.gameObject, path, nameOrPath, found);
            }
        }

        // The one active object of that name or path; "NAME[i]" takes the i-th of several (from 0).
        private GameObject FindOne(string nameOrPath)
        {
            int index = -1;
            int open = nameOrPath.LastIndexOf('[');
            // open > 0 requires a name before the bracket. For "Btn[2]", open is 3 and the length
            // is 6, so Substring(4, 1) gives "2". int.Parse throws when the brackets hold no
            // number.
            if (nameOrPath.EndsWith("]") && open > 0)
            {
                index = int.Parse(nameOrPath.Substring(open + 1, nameOrPath.Length - open - 2));
                nameOrPath = nameOrPath.Substring(0, open);
            }
            List<GameObject> found = Find(nameOrPath);
            // The index counts matches in Find's order: roots in order, each searched depth-first.
            if (index >= 0 && index < found.Count)
            {
                return found[index];
            }
            if (found.Count == 1 && index < 0)
            {
                return found[0];
            }
            // An index out of range is reported as not found even when matches exist. For example,
            // "Btn[3]" with three matches gives this message.
            if (found.Count == 0 || index >= 0)
            {
                m_Out.WriteLine("no active object " + nameOrPath + (index >= 0 ? "[" + index + "]" : ""));
                return null;
            }
            m_Out.WriteLine(nameOrPath + " is more than one object; give more of the path, or NAME[i]:");
            for (int i = 0; i < found.Count; i++)
            {
                // Each listed path has no leading slash, and can be given back as is, because
                // Collect trims a leading slash before matching.
                m_Out.WriteLine("  [" + i + "] " + PathOf(found[i].transform));
            }
            return null;
        }

        private static string PathOf(Transform t)
        {
            // Recurses up to the root, so the result starts with the root's name.
            return t.parent == null ? t.gameObject.name : PathOf(t.parent) + "/" + t.gameObject.name;
        }

        // NGUI's camera sends OnClick to the object under the finger; here the object is named.
        private void Click(string nameOrPath)
        {
            GameObject go = FindOne(nameOrPath);
            if (go != null)
            {
                // SendMessage calls OnClick on every component of this one object that has the
                // method. DontRequireReceiver keeps an object without a handler from raising an
                // error.
                go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
                EngineLoop.Run(SettleSeconds);
            }
        }

        // A finger put on the object and moved DX,DY screen points from it (a joystick or cross-key held one
        // way), held for the given seconds, then lifted.
        private void Press(string nameOrPath, float dx, float dy, float seconds)
        {
            GameObject go = FindOne(nameOrPath);
            if (go == null)
            {
                return;
            }
            Vector3 at = go.transform.position;
            // Handlers read lastWorldPosition, so it is set before OnPress. The finger goes at the
            // object's position plus the offset. For an object at (100, 40), "press Joy 0 30 1"
            // holds a touch at (100, 70) for one virtual second.
            UICamera.lastWorldPosition = at;
            Input.SetTouch(new Vector2(at.x + dx, at.y + dy));
            go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
            EngineLoop.Run(seconds);
            // The touch is cleared before OnPress(false), so release handlers see no finger down.
            Input.SetTouch(null);
            // The release message is skipped when the press has deactivated the object.
            if (go.activeInHierarchy)
            {
                go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            }
            EngineLoop.Run(SettleSeconds);
        }

        // NGUI's drag of one object onto another: OnDragStart to the dragged object, OnDragOver and OnDrop to
        // the object under the finger when it is lifted, then OnDragEnd to the dragged object.
        private void Drag(string nameOrPath, string ontoNameOrPath)
        {
            GameObject go = FindOne(nameOrPath);
            // Both lookups run before the check, so a failure on either name is reported.
            GameObject onto = FindOne(ontoNameOrPath);
            if (go == null || onto == null)
            {
                return;
            }
            go.SendMessage("OnDragStart", SendMessageOptions.DontRequireReceiver);
            // The finger is moved onto the target, and the settle time runs before the drop, so
            // per-frame drag code sees the finger over the target.
            UICamera.lastWorldPosition = onto.transform.position;
            EngineLoop.Run(SettleSeconds);
            // OnDragOver and OnDrop both receive the dragged object as their argument.
            onto.SendMessage("OnDragOver", go, SendMessageOptions.DontRequireReceiver);
            onto.SendMessage("OnDrop", go, SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnDragEnd", SendMessageOptions.DontRequireReceiver);
            EngineLoop.Run(SettleSeconds);
        }

        private static float Number(string text)
        {
            // The invariant culture means a dot is always the decimal separator, as in "0.5",
            // whatever the machine's locale.
            return float.Parse(text, CultureInfo.InvariantCulture);
        }

        private void Type(string nameOrPath, string text)
        {
            GameObject go = FindOne(nameOrPath);
            UIInput input = go != null ? go.GetComponent<UIInput>() : null;
            UISlider slider = go != null ? go.GetComponent<UISlider>() : null;
            // A slider wins over an input on the same object. Its text must parse as a float, or
            // float.Parse throws.
            if (slider != null)
            {
                slider.value = float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
                EngineLoop.Run(SettleSeconds);
                return;
            }
            if (input == null)
            {
                // When nothing was found, FindOne has already printed the error, so this message
                // appears only for an object that exists but has no input.
                if (go != null)
                {
                    m_Out.WriteLine(nameOrPath + " is not an input");
                }
                return;
            }
            input.value = text;
            EngineLoop.Run(SettleSeconds);
        }
    }
}
