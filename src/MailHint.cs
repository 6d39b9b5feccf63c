using UnityEngine;

/// <summary>
/// The unread-mail badge on the hub.
/// </summary>
public class MailHint : MonoBehaviour
{
}
