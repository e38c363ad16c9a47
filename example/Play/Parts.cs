/*
 * Builds game objects from layered helpers. Obj creates a named entity at a local x, y. Label adds
 * Text to one, and Clickable and Pressable add a Button or PointerDownEvent to a Label. Block
 * gives an object a scale, a SpriteRenderer and a BoxCollider2D. Solid, Band and Switch extend
 * Block with a colour target, a trigger flag, or a colour and speed change. Most helpers return
 * the component they added last, so callers set its fields directly.
 */
using HyperCasualCore.Runtime.Utilities.EntityUtilities;
using SnakeVsColors.Runtime.Components.CollisionComponents;
using SnakeVsColors.Runtime.Components.InterfaceComponents;
using SnakeVsColors.Runtime.Enums;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Play
{
    // Small builders shared by the scenes: plain objects, UI pieces and obstacle blocks (blank art).
    public static class Parts
    {
        public static GameObject Obj(string name, Transform parent = null, float x = 0f, float y = 0f)
        {
            var entity = GenerateEntity.Perform(name, parent);
            // Position is local to the parent, with z fixed at 0.
            entity.transform.localPosition = new Vector3(x, y, 0f);
            return entity;
        }

        public static Text Label(string name, Transform parent, string text)
        {
            var label = Obj(name, parent).AddComponent<Text>();
            label.text = text;
            return label;
        }

        public static Button Clickable(string name, Transform parent, string text, UnityAction onClick)
        {
            // The Button sits on the same object as the Text, so the label's text serves as the
            // button's caption.
            var button = Label(name, parent, text).gameObject.AddComponent<Button>();
            button.onClick.AddListener(onClick);
            return button;
        }

        public static PointerDownEvent Pressable(string name, Transform parent, string text)
        {
            return Label(name, parent, text).gameObject.AddComponent<PointerDownEvent>();
        }

        public static InputField Field(GameObject entity, UnityAction<string> onEndEdit)
        {
            var field = entity.AddComponent<InputField>();
            // onEndEdit receives the final text; Program.Type invokes it directly after setting
            // the text.
            field.onEndEdit.AddListener(onEndEdit);
            return field;
        }

        // A block of w x h units with a sprite and a box collider.
        public static GameObject Block(string name, Transform parent, float x, float y, float w, float h)
        {
            var block = Obj(name, parent, x, y);
            // Size comes only from scale: w = 3 stretches the block and its collider to three
            // times their unscaled width.
            block.transform.localScale = new Vector3(w, h, 1f);
            block.AddComponent<SpriteRenderer>();
            block.AddComponent<BoxCollider2D>();
            return block;
        }

        public static Solid Solid(string name, Transform parent, ColorStateType colour, float x, float y, float w, float h)
        {
            // Solid goes on the Block's object, which already carries the sprite and collider.
            var solid = Block(name, parent, x, y, w, h).AddComponent<Solid>();
            solid.Target = colour;
            return solid;
        }

        // A trigger band across the whole width.
        public static GameObject Band(string name, Transform parent, float y)
        {
            // 12 units wide and centred on x = 0, so it spans -6 to 6, wider than the snake's
            // bounds of -4.5 to 4.5 set in Player.
            var band = Block(name, parent, 0f, y, 12f, 1f);
            // A trigger collider reports overlaps instead of blocking, so the snake passes through
            // the band.
            band.GetComponent<BoxCollider2D>().isTrigger = true;
            return band;
        }

        public static ColorChange Switch(string name, Transform parent, ColorStateType colour, SpeedType speed, float y)
        {
            var change = Band(name, parent, y).AddComponent<ColorChange>();
            change.Target = colour;
            change.Speed = speed;
            return change;
        }
    }
}
