/*
 * Exposes every adaptor a holder contains as one enumerable sequence.
 */
using System.Collections.Generic;

public interface IAdaptorCollections
{
    IEnumerable<IAdaptor> AllAdaptors{ get; }
}
