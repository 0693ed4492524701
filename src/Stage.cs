/*
 * A stage value holding a read-only index, set only inside the class.
 */
using System;

public class Stage
{
	public int Index { get; private set; }
}
