/*
 * Shared base for the object-oriented generators. Its helpers turn language features and
 * multiplicity into text fragments that subclasses combine into class and namespace output. Each
 * feature helper looks up a Features entry and returns an empty string when the language does not
 * define it, so generated text degrades instead of failing. Subclasses supply GenerateClass,
 * RequiredNamespaces and the main content, and they override any fragment whose form differs in
 * their language.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UmlDiagramDesigner.Core.Enums;
using UmlDiagramDesigner.Data;
using UmlDiagramDesigner.CodeGeneration.Contracts;
using UmlDiagramDesigner.CodeGeneration.Enums;

namespace UmlDiagramDesigner.CodeGeneration
{
    public abstract class ObjectOrientedLanguageGenerator : GeneratorBase
	{
	    protected abstract IList<string> RequiredNamespaces { get; }

	    /// <summary>
	    /// Hides the base property with the richer IOopLanguageProperties type. The constructor
	    /// assigns the same object to both, so code here and in GeneratorBase reads one instance.
	    /// </summary>
	    public IOopLanguageProperties LanguageProperties { get; private set; }

        protected abstract string GenerateClass(Class @class);

		protected ObjectOrientedLanguageGenerator(IOopLanguageProperties languageProperties) : base(languageProperties)
		{
            LanguageProperties = languageProperties;
        }
        
        /// <summary>
        /// Builds "accessibility class Name", adding the Inheritance keyword and the ancestor's
        /// name when there is an ancestor. A missing Public entry leaves a leading space.
        /// </summary>
        protected virtual string GenerateClassName(Class @class)
		{
			
		    string result;

		    string accessibility;
		    LanguageProperties.Accessibilities.TryGetValue(Enums.Accessibility.Public, out accessibility);
            
            if (@class.Ancestor == null)
		    {
		        result = string.Format("{0} class {1}", accessibility ?? string.Empty, @class.Name);
            }
			else
			{

			    result = string.Format("{0} class {1} {2} {3}", accessibility ?? string.Empty,
			        @class.Name,
			        LanguageProperties.Features[LanguageFeature.Inheritance],
			        @class.Ancestor.Name);
            }
			

		    return result;
		}

        /// <summary>
        /// Emits one import line per required namespace, but only when both NamespaceImport and
        /// EndLineCharacter are defined. With keyword "using" and end-line ";", the entry System
        /// gives "using System;".
        /// </summary>
        protected virtual string GenerateNamespaceImports()
		{
		    var sb = new StringBuilder();

		    string nsImport, endLine;
		    if (LanguageProperties.Features.TryGetValue(LanguageFeature.NamespaceImport, out nsImport) &&
		        LanguageProperties.Features.TryGetValue(LanguageFeature.EndLineCharacter, out endLine))
		    {
		        foreach (var requiredNamespace in RequiredNamespaces)
		        {
		            sb.AppendLine(string.Format("{0} {1}{2}", nsImport, requiredNamespace, endLine));
		        }
		    }
            
            return sb.ToString();
		}

        /// <summary>
        /// Needs both Namespace and BlockStart, then puts the namespace name and the block opening
        /// on separate lines. Otherwise it returns empty.
        /// </summary>
        protected virtual string GenerateNamespaceStart(string namespaceName)
		{
            string ns, blockStart;
		    if (LanguageProperties.Features.TryGetValue(LanguageFeature.Namespace, out ns) &&
		        LanguageProperties.Features.TryGetValue(LanguageFeature.BlockStart, out blockStart))
		    {
		        return string.Format("{0} {1}\n{2}", ns, namespaceName, blockStart);
		    }

            return string.Empty;
        }

        protected virtual string GenerateNamespaceEnd()
        {
            string blockEnd;
            if (LanguageProperties.Features.TryGetValue(LanguageFeature.BlockEnd, out blockEnd))
                return blockEnd;

            return string.Empty;
        }

        /// <summary>
        /// This and the next two helpers each return the named feature's text, or empty when it is
        /// absent.
        /// </summary>
        protected virtual string GenerateLineEnd()
        {
            string endLine;
            if (LanguageProperties.Features.TryGetValue(LanguageFeature.EndLineCharacter, out endLine))
                return endLine;

            return string.Empty;
        }

        protected virtual string GenerateStartBlock()
        {
            string blockStart;
            if (LanguageProperties.Features.TryGetValue(LanguageFeature.BlockStart, out blockStart))
                return blockStart;

            return string.Empty;
        }

        protected virtual string GenerateEndBlock()
        {
            string blockEnd;
            if (LanguageProperties.Features.TryGetValue(LanguageFeature.BlockEnd, out blockEnd))
                return blockEnd;

            return string.Empty;
        }

        /// <summary>
        /// Singular multiplicities keep the constraint's name, and to-many multiplicities pass it
        /// through Pluralize.
        /// </summary>
        protected virtual string DetermineNavPropertyName(ForeignKeyConstraint navigationProperty)
        {
            switch (navigationProperty.TargetMultiplicity)
            {
                case MultiplicityType.One:
                case MultiplicityType.ZeroToOne:
                    return navigationProperty.Name;
                case MultiplicityType.OneToMany:
                case MultiplicityType.ZeroToMany:
                    return navigationProperty.Name.Pluralize();

            }

            // Any other multiplicity value has no naming rule and ends generation with
            // ArgumentOutOfRangeException.
            throw new ArgumentOutOfRangeException();
        }
    }
}
