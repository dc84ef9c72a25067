/*
 * The Collections import is needed for Hashtable, which carries the result passed to this
 * callback.
 */
using System.Collections;

public delegate void FunctionResult(Hashtable result);
