/*
 * Six music identifiers, with Village as 0 and Intro as 5.
 */
using UnityEngine;

public enum MusicType
{
    Village,
    CountrySide,
    Mountain,
    Forest,
    PostOffice,
    Intro
}
