/*
 * An empty PropertyAttribute subclass with no data; it serves only as a tag.
 */
using UnityEngine;

public class ReadOnlyAttribute : PropertyAttribute {
}
