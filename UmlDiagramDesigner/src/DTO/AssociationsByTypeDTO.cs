/*
 * Plain settable holder pairing a Type with associations between items of TItem.
 */
using System;
using System.Collections.Generic;
using UmlDiagramDesigner.Core.Graph;

namespace UmlDiagramDesigner.DTO
{
    public class AssociationsByTypeDTO<TItem>
    {
        public Type Type { get; set; }
        public IEnumerable<IAssociation<TItem>> Associations { get; set; }
    }
}
