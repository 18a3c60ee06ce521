// Stand-in for the UI animation asset (GUIAnimator): the scripts only switch its controller on.
using UnityEngine;

namespace GUIAnimator
{
}

public class UIElementAnimationController : MonoBehaviour
{
}
