/*
 * Test double of a relationship view model that returns an empty resource style name and a fixed
 * label.
 */
using UmlDiagramDesigner.ViewModels.DiagramRelationships;

namespace UmlDiagramDesigner.Test.Mocks
{
    internal class CompositionRelationshipMock : RelationshipViewModelBase
    {
        public override string GetResourceStyleName()
        {
            return string.Empty;
        }

        /// <summary>
        /// This label differs from the inheritance test double's, so test output can tell the two
        /// apart.
        /// </summary>
        public override string ToString()
        {
            return "Composition Mock";
        }
    }
}
