using System.Linq;
using UnityEngine;

public static class MonoBehaviourExtension
{
    /// <summary>
    /// Instantiates the prefab into the scene that holds the caller, on that scene's layer, so
    /// the scene's own camera draws it and it is unloaded with the scene.
    /// </summary>
    public static GameObject InstantiateInMyScene<T>(this T self, GameObject prefab) where T : MonoBehaviour
    {
        return SceneUtil.InstantiateToTheScene(prefab, SceneUtil.GetSceneNameByObject(self.gameObject));
    }

    public static Vector3 OffsetBy(this Vector3 vector, float x = 0f, float y = 0f, float z = 0f)
    {
        return new Vector3(vector.x + x, vector.y + y, vector.z + z);
    }

    public static Vector2 OffsetBy(this Vector2 vector, float x = 0f, float y = 0f)
    {
        return new Vector2(vector.x + x, vector.y + y);
    }

    public static Color ChangeAlpha(this Color color, float alpha)
    {
        return new Color(color.r, color.g, color.b, alpha);
    }

    public static Vector2[] ToVector2Array(this Vector3[] vectors)
    {
        return vectors.Select(vector => (Vector2)vector).ToArray();
    }

    public static Sprite LoadThisResourcePathAsSprite(this string path)
    {
        return Resources.Load<Sprite>(path);
    }
}
