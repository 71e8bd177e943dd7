// Replacement for the GlowPlane sample script the game used (not in this repository): a plane whose
// renderer glows; the game only uses its renderer.
using UnityEngine;

public class GlowPlane : MonoBehaviour { }
