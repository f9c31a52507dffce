// Item prefabs built in code (standing in for the editor's prefab files): what the three generators place on the
// pipe, the snake's body and the explosion effect. Items hang from the pipe axis (z) at radius 5.5 and turn to
// their column (five columns of 37.44 degrees).
using TMPro;
using UnityEngine;
using static BuildUtil;

public static class ItemPrefabs {
    public const float PipeRadius = 5.5f;

    public static AudioClip Clip(string name) {
        return AudioClip.Create(name, 22050, 1, 44100, false);
    }

    /// <summary>A named object with a renderer and its own placeholder material.</summary>
    public static GameObject Mesh(string name, Transform parent, Vector3 localPosition) {
        GameObject go = NewObject(name, parent, typeof(MeshFilter), typeof(MeshRenderer));
        go.GetComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard")) { name = name };
        go.transform.localPosition = localPosition;
        return go;
    }

    /// <summary>The point on the pipe floor turned by angle degrees about z.</summary>
    public static Vector3 OnPipe(float angle) {
        float a = angle * Mathf.Deg2Rad;
        return new Vector3(PipeRadius * Mathf.Sin(a), -PipeRadius * Mathf.Cos(a), 0);
    }

    // A trigger sphere narrower than half a column less the head's (0.5): only the item in the head's column is hit.
    static void Hit(GameObject go, string tag) {
        go.tag = tag;
        SphereCollider c = go.AddComponent<SphereCollider>();
        c.isTrigger = true;
        c.radius = 1.25f;
    }

    [ResourceBuilder("Prefabs/Items/SnakeBall")]
    static GameObject SnakeBall() {
        GameObject root = NewObject("SnakeBall", null);
        GameObject ball = Mesh("Ball", root.transform, OnPipe(0));
        Hit(ball, "SnakeBall");
        SnakeBall snakeBall = root.AddComponent<SnakeBall>();
        SetField(snakeBall, "hpText", AddChild<TextMeshPro>(ball.transform, "HPText"));
        SetField(snakeBall, "ballColorRenderer", ball.GetComponent<MeshRenderer>());
        SetField(snakeBall, "eatSnakeBallAudioEffect", Clip("EatSnakeBall"));
        return root;
    }

    /// <summary>Five blocks, block i in column i (PieStageGenerate gives each its HP, shown by its HPText).</summary>
    [ResourceBuilder("Prefabs/Items/BlockRow")]
    static GameObject BlockRow() {
        GameObject root = NewObject("BlockRow", null);
        for (int i = 0; i < 5; i++) {
            GameObject block = Mesh("Block (" + i + ")", root.transform, OnPipe((i - 2) * 37.44f));
            Hit(block, "Block");
            block.AddComponent<Block>();
            block.AddComponent<ColorRenderer>();
            block.AddComponent<BlockCoin>();
            AddChild<TextMeshPro>(block.transform, "HPText").gameObject.AddComponent<BlockHPText>();
        }
        root.AddComponent<PieStageGenerate>();
        return root;
    }

    /// <summary>The bodies sit half a column off the root's angle (BlackBoom turns column 0 to -93.6) and line up along z.</summary>
    [ResourceBuilder("Prefabs/Items/BlackBoom")]
    static GameObject BlackBoom() {
        GameObject root = NewObject("BlackBoom", null);
        for (int i = 0; i < 3; i++) {
            Hit(Mesh("BoomBody (" + i + ")", root.transform, OnPipe(18.72f) + new Vector3(0, 0, i * 1.5f)), "BlackBoom");
        }
        BlackBoom boom = root.AddComponent<BlackBoom>();
        SetField(boom, "explosionAudioEffect", Clip("BoomExplosion"));
        SetField(boom, "explosionPrefab", Resources.Load<GameObject>("Prefabs/Effects/Explosion"));
        return root;
    }

    [ResourceBuilder("Prefabs/Items/SnakeBody")]
    static GameObject SnakeBody() {
        GameObject root = Mesh("SnakeBody", null, Vector3.zero);
        SnakeBody body = root.AddComponent<SnakeBody>();
        SetField(body, "bodyRenderer", root.GetComponent<MeshRenderer>());
        SetField(body, "explosionPrefab", Resources.Load<GameObject>("Prefabs/Effects/Explosion"));
        return root;
    }

    [ResourceBuilder("Prefabs/Effects/Explosion")]
    static GameObject Explosion() {
        return NewObject("Explosion", null, typeof(ParticleSystem));
    }
}
