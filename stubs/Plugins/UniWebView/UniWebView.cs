// Stand-in for the UniWebView plug-in's UniWebView component: a web view that opens nothing (no page is
// shown on this machine). The game only holds a reference to one.
using UnityEngine;

public class UniWebView : MonoBehaviour
{
}
