/*
 * Wraps an int id in a class Unity can serialize with other data.
 */
using System;

namespace Obvobex.AGUI
{
    [Serializable]
    public class ObjectId { public int id; public ObjectId(int id) { this.id = id; } }
}
