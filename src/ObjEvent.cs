/// <summary>
/// Serializable UnityEvent passing one GameObject, so listeners can be set in the Inspector.
/// </summary>
[System.Serializable]
public class ObjEvent : UnityEngine.Events.UnityEvent<UnityEngine.GameObject> {}
