/*
 * Declares a GameItemBase subtype that adds no members of its own.
 */
using UnityEngine;

public class GameYellowItem : GameItemBase
{
}
