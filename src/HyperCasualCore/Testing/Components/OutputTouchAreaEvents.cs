/*
 * Each frame, writes a TouchArea's current pointer data into a Text: whether a touch is held, the
 * screen position and delta, then both again after NormalizeToScreen. Without an Area or current
 * data, the text stays "Waiting For Touch".
 */
using HyperCasualCore.Runtime.Components.InputComponents;
using HyperCasualCore.Runtime.EventData;
using HyperCasualCore.Runtime.Extensions.Vector2Extensions;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace HyperCasualCore.Testing.Components
{
    public class OutputTouchAreaEvents : MonoBehaviour
    {
        public Text Display;
        public TouchArea Area;

        public void Update()
        {
            if (Display == null)
            {
                return;
            }

            // Set before the Area and data checks, so those early returns leave this message
            // showing.
            Display.text = "Waiting For Touch";

            if (Area == null)
            {
                return;
            }

            if (Area.CurrentData == null)
            {
                return;
            }

            PointerEventData data = Area.CurrentData;

            Vector2 point = data.position;
            Vector2 delta = data.delta;

            // A new builder is allocated each frame the data is present.
            StringBuilder builder = new StringBuilder();

            builder.AppendFormat("Has Touch::{0}\n", Area.HasTouch ? "True" : "False");
            builder.AppendFormat("Screen\n");
            builder.AppendFormat("  Position:: {0}, {1}\n", point.x, point.y);
            builder.AppendFormat("  Delta:: {0}, {1}\n", delta.x, delta.y);

            // The raw values are already appended, so overwriting point and delta only affects the
            // normalized section.
            point = point.NormalizeToScreen();
            delta = delta.NormalizeToScreen();

            builder.AppendFormat("Normalized\n");
            builder.AppendFormat("  Position:: {0}, {1}\n", point.x, point.y);
            builder.AppendFormat("  Delta:: {0}, {1}\n", delta.x, delta.y);

            Display.text = builder.ToString();
        }
    }
}
