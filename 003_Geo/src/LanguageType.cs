/*
 * Declares the two language choices, JP as 0 and EN as 1.
 */
using UnityEngine;

// 言語タイプ
public enum LanguageType {
	JP,
	EN,
}
