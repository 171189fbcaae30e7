// The host's scene table: registers the game's four scenes and its prefabs with the engine stand-in.
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static class Scenes
    {
        /// <summary>Registers `loading` (the first scene), `mainMenu`, `gameScene` and `shop`, and the prefabs the scripts load.</summary>
        public static void Register()
        {
            EngineHost.RegisterScene("loading", () => LoadingScene.Build());
            EngineHost.RegisterScene("mainMenu", () => MainMenuScene.Build());
            EngineHost.RegisterScene("gameScene", () => GameScene.Build());
            EngineHost.RegisterScene("shop", () => ShopScene.Build());
            Prefabs.Register();
        }
    }

    /// <summary>Objects every scene holds.</summary>
    public static class Shared
    {
        /// <summary>A root object with SpritesReferences (the first instance found serves every lookup).</summary>
        public static GameObject SpritesReferences()
        {
            var go = new GameObject("SpritesReferences");
            go.AddComponent<global::SpritesReferences>();
            return go;
        }

        /// <summary>A sprite made in code, for pictures that have no placeholder image under Resources.</summary>
        public static Sprite MakeSprite(string name, int width, int height)
        {
            var texture = new Texture2D(width, height);
            Sprite sprite = Sprite.Create(texture, new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));
            sprite.name = name;
            return sprite;
        }

        /// <summary>A text label as a child of a button or panel.</summary>
        public static Text Label(Transform parent, string text, float x = 0, float y = 0, float w = 300, float h = 60)
        {
            return Kit.Text(parent, "text", text, x, y, w, h);
        }
    }
}
