using UnityEngine;

/// <summary>
/// Held by MainController's persistData field; nothing reads it yet.
/// </summary>
public class PersistData : MonoBehaviour
{
}
