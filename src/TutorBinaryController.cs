using UnityEngine;

/// <summary>
/// Marks the binary figures of the how-to pages; nothing calls into it.
/// </summary>
public class TutorBinaryController : MonoBehaviour
{
}
