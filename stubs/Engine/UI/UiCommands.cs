// Stand-in for the user at Unity's window: the typed commands that click, hover, move the mouse, press keys
// and drag sliders, sent through the UI event stand-in.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace StandIn
{
    internal static class UiCommands
    {
        /// <summary>Registers click, hover, leave, mouse, key and slider on the Player (once, from its static constructor).</summary>
        internal static void Register()
        {
            Player.BeforeFrame += Input.BeginFrame;
            Player.AfterFrame += Input.EndFrame;
            Player.RegisterCommand("click", "click NAME", args => Click(NameOf(args, 0)));
            Player.RegisterCommand("hover", "hover NAME", args => Hover(NameOf(args, 0)));
            Player.RegisterCommand("leave", "leave NAME", args => Leave(NameOf(args, 0)));
            Player.RegisterCommand("mouse", "mouse X Y", Mouse);
            Player.RegisterCommand("key", "key KEY", Key);
            Player.RegisterCommand("slider", "slider NAME VALUE", Slide);
        }

        internal static string Quote(string text)
        {
            return text == null ? "null" : "\"" + text.Replace("\r", "").Replace("\n", "\\n") + "\"";
        }

        internal static string Flag(bool value)
        {
            return value ? "true" : "false";
        }

        /// <summary>The object's name: the words before the last `trailing` ones; null when there are none.</summary>
        private static string NameOf(string[] args, int trailing)
        {
            return args.Length > trailing ? string.Join(" ", args, 0, args.Length - trailing) : null;
        }

        private static GameObject Target(string name, string usage)
        {
            if (name == null)
            {
                Player.Out.WriteLine("usage: " + usage);
                return null;
            }

            GameObject target = Player.Find(name);
            if (target == null)
            {
                Player.Out.WriteLine("no active object named " + name);
            }
            return target;
        }

        /// <summary>True when an enabled CanvasGroup on the object or a parent has blocksRaycasts off.</summary>
        private static bool Blocked(GameObject target)
        {
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                foreach (CanvasGroup group in t.gameObject.GetComponents<CanvasGroup>())
                {
                    if (group.enabled && !group.blocksRaycasts)
                    {
                        Player.Out.WriteLine(target.name + " does not take pointer events (a CanvasGroup blocks raycasts)");
                        return true;
                    }
                }
            }
            return false;
        }

        private static void Click(string name)
        {
            GameObject target = Target(name, "click NAME");
            if (target == null || Blocked(target))
            {
                return;
            }

            PointerEventData data = new PointerEventData(EventSystem.current);
            Send(target, EventTriggerType.PointerEnter, data);
            Send(target, EventTriggerType.PointerDown, data);

            // As the engine's input module does, a press on anything but an interactable Selectable clears the selection.
            Selectable selectable = target.GetComponent<Selectable>();
            if (EventSystem.current != null)
            {
                EventSystem.current.SetSelectedGameObject(selectable != null && selectable.ActiveAndEnabled && selectable.interactable ? target : null, data);
            }

            Send(target, EventTriggerType.PointerUp, data);
            Send(target, EventTriggerType.PointerClick, data);

            // The stub Button handles no pointer events, so the click reaches it here directly;
            // Unity's Button gets it as an IPointerClickHandler, and only for the left button.
            Button button = target.GetComponent<Button>();
            if (button != null)
            {
                Guard(button.Press);
            }

            Input.Press(KeyCode.Mouse0);
        }

        private static void Hover(string name)
        {
            GameObject target = Target(name, "hover NAME");
            if (target != null && !Blocked(target))
            {
                Send(target, EventTriggerType.PointerEnter, new PointerEventData(EventSystem.current));
            }
        }

        private static void Leave(string name)
        {
            GameObject target = Target(name, "leave NAME");
            if (target != null)
            {
                Send(target, EventTriggerType.PointerExit, new PointerEventData(EventSystem.current));
            }
        }

        private static void Mouse(string[] args)
        {
            if (args.Length != 2 || !TryParse(args[0], out float x) || !TryParse(args[1], out float y))
            {
                Player.Out.WriteLine("usage: mouse X Y");
                return;
            }
            Input.mousePosition = new Vector3(x, y, 0f);
        }

        private static void Key(string[] args)
        {
            if (args.Length != 1)
            {
                Player.Out.WriteLine("usage: key KEY");
                return;
            }
            if (!Enum.TryParse(args[0], true, out KeyCode key) || !Enum.IsDefined(key))
            {
                Player.Out.WriteLine("unknown key " + args[0]);
                return;
            }
            Input.Press(key);
        }

        private static void Slide(string[] args)
        {
            string name = NameOf(args, 1);
            if (name == null || !TryParse(args[args.Length - 1], out float value))
            {
                Player.Out.WriteLine("usage: slider NAME VALUE");
                return;
            }

            GameObject target = Target(name, "slider NAME VALUE");
            if (target == null)
            {
                return;
            }

            Slider slider = target.GetComponent<Slider>();
            if (slider == null)
            {
                Player.Out.WriteLine(name + " has no Slider");
                return;
            }
            Guard(() => slider.value = value);
        }

        private static bool TryParse(string text, out float value)
        {
            return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }

        /// <summary>Sends one pointer event to the active and enabled components of the object, in their
        /// order: the matching IPointer* handler, and an EventTrigger's entries of that type.</summary>
        private static void Send(GameObject target, EventTriggerType type, PointerEventData data)
        {
            if (target == null || !target.activeInHierarchy)
            {
                return;
            }

            // Only the target's own components get the event here; Unity's input module passes
            // pointer down and click up the parents to the first object that handles them, and
            // sends enter and exit along the hierarchy.
            List<Component> receivers = new List<Component>();
            foreach (Component component in target.GetComponents<Component>())
            {
                if (!(component is Behaviour behaviour) || behaviour.ActiveAndEnabled)
                {
                    receivers.Add(component);
                }
            }

            foreach (Component receiver in receivers)
            {
                switch (type)
                {
                    case EventTriggerType.PointerEnter when receiver is IPointerEnterHandler handler:
                        Guard(() => handler.OnPointerEnter(data));
                        break;
                    case EventTriggerType.PointerExit when receiver is IPointerExitHandler handler:
                        Guard(() => handler.OnPointerExit(data));
                        break;
                    case EventTriggerType.PointerClick when receiver is IPointerClickHandler handler:
                        Guard(() => handler.OnPointerClick(data));
                        break;
                }

                if (receiver is EventTrigger trigger)
                {
                    Guard(() => trigger.Execute(type, data));
                }
            }
        }

        /// <summary>As the engine's event system does, an exception in a handler is logged and the rest go on.</summary>
        private static void Guard(Action call)
        {
            try
            {
                call();
            }
            catch (Exception exception)
            {
                // Unity reports such exceptions with Debug.LogException; here they go through
                // Debug.LogError.
                Debug.LogError(exception);
            }
        }
    }
}
