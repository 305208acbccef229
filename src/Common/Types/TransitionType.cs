/*
 * Transition styles: None (0) for no transition, Gradually (1) otherwise.
 */
using UnityEngine;

public enum TransitionType
{
    None,
    Gradually
}
