/*
 * Maps each named character enum value to its display string; any other value, such as an
 * out-of-range cast, gives "Unknown".
 */
using UnityEngine;

public static class CharacterNames
{
    public enum NamedCharacter { Bertram, Gavin };

    public static string GetNameStringForCharacter(NamedCharacter character)
    {
        switch (character)
        {
            case NamedCharacter.Bertram:
                return "Bertram";

            case NamedCharacter.Gavin:
                return "Gavin";
        }

        return "Unknown";
    }
}
