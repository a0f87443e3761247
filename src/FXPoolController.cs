using UnityEngine;

public static class FXPoolController
{
    /// <summary>
    /// Makes an effect from the prefab under the parent, named after its owner.
    /// </summary>
    public static Transform CreateFxEffect(Transform prefab, Transform parent, Vector3 position, Quaternion rotation, int ownerId)
    {
        var effect = Object.Instantiate(prefab, position, rotation, parent);
        effect.gameObject.name = prefab.name + "_" + ownerId;
        return effect;
    }
}
