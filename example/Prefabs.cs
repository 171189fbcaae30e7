// The prefabs the scripts load with Resources.Load: the game's cups, the masters, gepardogrys and the rate window.
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static class Prefabs
    {
        /// <summary>Width and height of a cup's button; Functions.SetCupInPlace scales the cup by CupPlace.CupScale(width).</summary>
        public const float CupWidth = 306f;
        public const float CupHeight = 360f;

        public static void Register()
        {
            for (int i = 0; i < 25; i++)
            {
                int index = i;
                EngineHost.RegisterPrefab("GameCups/cup_" + index, () => Cup(index));
            }
            foreach (string master in new[] { "monkey", "capybara", "anteater" })
            {
                string name = master;
                EngineHost.RegisterPrefab("MasterAnimations/" + name, () => Master(name));
            }
            EngineHost.RegisterPrefab("MasterAnimations/gepardogrys", Gepardogrys);
            EngineHost.RegisterPrefab("RateWindow", RateWindow);
        }

        /// <summary>
        /// The cup's slot (what Game keeps and the mixer moves) -> `cup` (Cup, its shake Animator, the shadow Image)
        /// -> `cupHolder` (CupHolder; Game puts items at its position) -> `button` (the cup's Image, Button,
        /// dingling Animator, BoxCollider2D over the button for Cup's raycast filter). Cup.Start adds the click.
        /// </summary>
        public static GameObject Cup(int index)
        {
            GameObject slot = Kit.Node(null, "cup_" + index, 0, 0, CupWidth, CupHeight + 60);

            Image shadow = Kit.Image(slot.transform, "cup", null, 0, 0, CupWidth, 60);
            shadow.sprite = NamedSprite("cup_shadow");
            GameObject cupObject = shadow.gameObject;
            Cup cup = cupObject.AddComponent<Cup>();
            cup.cupType = (SpritesReferences.CupType)index;
            Kit.Animator(cupObject, Kit.State("shakeIt", 0.5f, "shake"));

            // The button stands on the shadow: its collider starts a little above the shadow's centre, so a tap on
            // the shadow is outside the cup (Cup's raycast filter refuses it).
            GameObject holder = Kit.Node(cupObject.transform, "cupHolder", 0, CupHeight / 2 + 20, CupWidth, CupHeight);
            holder.AddComponent<CupHolder>();

            Image image = Kit.Image(holder.transform, "button", "Cups/cup_" + index, 0, 0, CupWidth, CupHeight);
            GameObject buttonObject = image.gameObject;
            buttonObject.AddComponent<Button>();
            AnimatorState dingling = Kit.State("dingling", 0.6f);
            dingling.behaviours = new StateMachineBehaviour[] { ScriptableObject.CreateInstance<FinishExplosionOnCup>() };
            Animator buttonAnimator = Kit.Animator(buttonObject, dingling);
            // The bomb stops time (Time.timeScale = 0) until FinishExplosionOnCup runs at the end of this state.
            buttonAnimator.updateMode = AnimatorUpdateMode.UnscaledTime;
            BoxCollider2D collider = buttonObject.AddComponent<BoxCollider2D>();
            collider.size = new Vector2(CupWidth, CupHeight);
            return slot;
        }

        /// <summary>A master: MasterAnimation (takes clicks, plays the win/loose sound) with its Animator.</summary>
        public static GameObject Master(string name)
        {
            Image image = Kit.Image(null, name, null, 0, 0, 400, 400);
            image.sprite = NamedSprite(name);
            GameObject go = image.gameObject;
            go.AddComponent<MasterAnimation>();
            Kit.Animator(go,
                Kit.State("win", 1f, "", Kit.Event(0.1f, "PlaySound")),
                Kit.State("loose", 1f, "", Kit.Event(0.1f, "PlaySound")),
                Kit.BoolState("mixing", 1f));
            return go;
        }

        public static GameObject Gepardogrys()
        {
            Image image = Kit.Image(null, "gepardogrys", null, 0, 0, 300, 300);
            image.sprite = NamedSprite("gepardogrys");
            GameObject go = image.gameObject;
            Kit.Animator(go, Kit.BoolState("anim", 1f));
            go.AddComponent<Gepardogrys>();
            return go;
        }

        /// <summary>A plain panel; its close button hides it (GameObject.SetActive(false) wired as in the inspector).</summary>
        public static GameObject RateWindow()
        {
            Image panel = Kit.Image(null, "RateWindow", "Other/pop_up_window", 0, 0, 1080, 1920);
            GameObject go = panel.gameObject;
            Kit.Text(go.transform, "title", "Do you like the game?", 0, 200, 800, 80);
            Kit.Text(go.transform, "text", "Rate it in the store!", 0, 80, 800, 80);
            Button close = Kit.SoundButton(go.transform, "btn_close", null, null, 0, -200);
            close.onClick.AddPersistentListener(go, "SetActive", false);
            return go;
        }

        /// <summary>A small sprite with the given name, for pictures the Resources placeholders do not hold (so `show`
        /// tells them apart): opaque, or when round an opaque disc with transparent corners (for ButtonMask).</summary>
        public static Sprite NamedSprite(string name, bool round = false)
        {
            const int size = 32;
            var texture = new Texture2D(size, size);
            for (int x = 0; x < size; x++)
                for (int y = 0; y < size; y++)
                {
                    float dx = x + 0.5f - size / 2f, dy = y + 0.5f - size / 2f;
                    bool inside = !round || dx * dx + dy * dy <= size * size / 4f;
                    texture.SetPixel(x, y, inside ? Color.white : Color.clear);
                }
            texture.Apply();
            Sprite sprite = Sprite.Create(texture, new Rect(0, 0, size, size), new Vector2(0.5f, 0.5f));
            sprite.name = name;
            return sprite;
        }
    }
}
