/*
 * Memberless attribute that can be placed on classes, fields and properties.
 */
using System;

[AttributeUsage(
    AttributeTargets.Class |
    AttributeTargets.Field |
    AttributeTargets.Property
)]
public class InspectableAttribute : Attribute
{
}
