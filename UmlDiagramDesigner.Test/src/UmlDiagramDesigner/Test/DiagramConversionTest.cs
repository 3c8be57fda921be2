/*
 * Unit tests that build diagram view models in memory, run them through
 * DiagramToDataModelConverter.Convert and check the resulting Diagram's name, classes, views,
 * attributes, constraints and relationships. Each test builds a CanvasViewModel, fills its Items
 * with entity, view or relationship view models, converts once and then checks the output. Results
 * are read by position with First and Skip, so the tests depend on the converter keeping the order
 * in which items and attributes were added. The converter field is the only state outside a single
 * test.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using UmlDiagramDesigner.Core.Enums;
using UmlDiagramDesigner.Data;
using UmlDiagramDesigner.DTO;
using UmlDiagramDesigner.Models;
using UmlDiagramDesigner.ViewModels;
using UmlDiagramDesigner.ViewModels.DependentElements;
using UmlDiagramDesigner.ViewModels.DiagramItems;
using UmlDiagramDesigner.ViewModels.DiagramRelationships;

namespace UmlDiagramDesigner.Test
{
	[TestClass]
	public class DiagramConversionTest
	{
		/// <summary>
		/// MSTest creates a fresh instance of the test class for every test method, so each test
		/// works with its own converter.
		/// </summary>
		private readonly DiagramToDataModelConverter _converter = new DiagramToDataModelConverter();

		[TestMethod]
		public void Convert_Empty_Diagram()
		{
			// Name is null on purpose: the checks below expect the converter to fall back to
			// "UnknownProject" and to return empty, non-null Classes and Views for an empty Items
			// list.
			var diagramViewModel = new CanvasViewModel
			{
				Name = null,
				Items = new ObservableCollection<DiagramEntityViewModelBase>()
			};

			Diagram result = _converter.Convert(diagramViewModel);

			Assert.IsNotNull(result);
			Assert.AreEqual("UnknownProject", result.Name);
			Assert.AreEqual(0, result.Classes.Count);
			Assert.AreEqual(0, result.Views.Count);
		}

		[TestMethod]
		public void Convert_Diagram_Name()
		{
			// Items is not assigned here, so this test only checks that a non-null canvas name is
			// copied unchanged to Diagram.Name.
			var diagramViewModel = new CanvasViewModel
			{
				Name = "TestName"
			};

			Diagram result = _converter.Convert(diagramViewModel);

			Assert.IsNotNull(result);
			Assert.AreEqual("TestName", result.Name);
		}

		[TestMethod]
		public void Convert_Single_Class()
		{
			var diagramViewModel = new CanvasViewModel
			{
				Name = null,
				Items = new ObservableCollection<DiagramEntityViewModelBase>()
			};

			// The three attributes cover three cases the converter must tell apart: a nullable
			// column, a not-null column and a primary key.
			var entity = new EntityDiagramItemViewModel
			{
				Name = "TestClass",
				Attributes = new ObservableCollection<AttributeViewModel>
				{
					new AttributeViewModel
					{
						Name = "Name",
						DataType = DbDataType.Varchar,
						IsNullable = true
					},
					new AttributeViewModel
					{
						Name = "Age",
						DataType = DbDataType.Integer,
						IsNotNull = true
					},
					new AttributeViewModel
					{
						Name = "Id",
						DataType = DbDataType.Integer,
						IsPrimaryKey = true
					}
				}
			};

			diagramViewModel.Items.Add(entity);

			Diagram result = _converter.Convert(diagramViewModel);

			Assert.IsNotNull(result);
			Assert.AreEqual("TestClass", result.Classes.First().Name);
			Assert.AreEqual(1, result.Classes.Count);
			Assert.AreEqual(0, result.Views.Count);

			// Only two of the three attributes are expected in Attributes, because the one flagged
			// IsPrimaryKey is expected to appear through PrimaryKey instead.
			Assert.AreEqual(2, result.Classes.First().Attributes.Count);
			Assert.IsNotNull(result.Classes.First().PrimaryKey);
			// Attribute positions follow input order. Index 0 is "Name" with IsNullable, so its
			// first constraint must be a NullableConstraint. Index 1 is "Age" with IsNotNull, so
			// its first constraint must be a NotNullConstraint.
			Assert.AreEqual(typeof (NullableConstraint), result.Classes.First().Attributes.First().Constraints.First().GetType());
			Assert.AreEqual(typeof (NotNullConstraint), result.Classes.First().Attributes.Skip(1).First().Constraints.First().GetType());
			Assert.AreEqual(entity.Attributes[0].DataType, result.Classes.First().Attributes.First().DataType);
			Assert.AreEqual(entity.Attributes[1].DataType, result.Classes.First().Attributes.Skip(1).First().DataType);
		}

		[TestMethod]
		public void Convert_Single_View()
		{
			var diagramViewModel = new CanvasViewModel
			{
				Name = null,
				Items = new ObservableCollection<DiagramEntityViewModelBase>()
			};

			var entity = new EntityDiagramItemViewModel
			{
				Name = "TestClass",
				Attributes = new ObservableCollection<AttributeViewModel>
				{
					new AttributeViewModel
					{
						Name = "Name",
						DataType = DbDataType.Varchar,
						IsNullable = true
					},
					new AttributeViewModel
					{
						Name = "Age",
						DataType = DbDataType.Integer,
						IsNotNull = true
					},
					new AttributeViewModel
					{
						Name = "Id",
						DataType = DbDataType.Integer,
						IsPrimaryKey = true
					}
				}
			};

			// The view takes all three entity attributes, but the third entry leaves IsSelected at
			// its default, so only the two selected ones are expected in the converted view.
			var view = new ViewDiagramItemViewModel()
			{
				Name = "TestView",
				Attributes = new ObservableCollection<AttributeBySourceDTO>
				{
					new AttributeBySourceDTO
					{
						Attribute = entity.Attributes[0],
						Source = entity,
						IsSelected = true
					},
					new AttributeBySourceDTO
					{
						Attribute = entity.Attributes[1],
						Source = entity,
						IsSelected = true
					},
					new AttributeBySourceDTO
					{
						Attribute = entity.Attributes[2],
						Source = entity
					}
				}
			};

			// Both the entity and the view go into Items, giving one class and one view in the
			// result.
			diagramViewModel.Items.Add(entity);
			diagramViewModel.Items.Add(view);

			Diagram result = _converter.Convert(diagramViewModel);

			Assert.IsNotNull(result);
			Assert.AreEqual(1, result.Classes.Count);
			Assert.AreEqual(1, result.Views.Count);
			Assert.AreEqual("TestView", result.Views.First().Name);
			Assert.AreEqual(2, result.Views.First().Attributes.Count);
			// The view attribute is expected to carry the data type of the entity attribute it was
			// selected from, here Varchar from "Name".
			Assert.AreEqual(entity.Attributes[0].DataType, result.Views.First().Attributes.First().DataType);
		}

		[TestMethod]
		public void Convert_Three_Inherited_Classes()
		{
			var diagramViewModel = new CanvasViewModel
			{
				Name = null,
				Items = new ObservableCollection<DiagramEntityViewModelBase>()
			};

			var first = new EntityDiagramItemViewModel
			{
				Name = "First"
			};

			var second = new EntityDiagramItemViewModel
			{
				Name = "Second"
			};

			var third = new EntityDiagramItemViewModel
			{
				Name = "Third"
			};

			// Source is the derived class and Target is its base, so second inherits from first
			// and third inherits from second.
			var inheritance1 = new InheritanceViewModel
			{
				Source = second,
				Target = first
			};

			var inheritance2 = new InheritanceViewModel
			{
				Source = third,
				Target = second
			};

			// Each inheritance link is registered on both endpoints, while the links themselves
			// stay out of Items, so the converter has to find inheritance through the entities'
			// Relationships.
			first.Relationships.Add(inheritance1);
			second.Relationships.Add(inheritance1);
			second.Relationships.Add(inheritance2);
			third.Relationships.Add(inheritance2);

			diagramViewModel.Items.Add(first);
			diagramViewModel.Items.Add(second);
			diagramViewModel.Items.Add(third);

			Diagram result = _converter.Convert(diagramViewModel);

			Assert.IsNotNull(result);
			Assert.AreEqual(3, result.Classes.Count);
			// AreSame checks reference identity, so Ancestor must be the very Class object held in
			// Classes, not an equal copy. With classes kept in Items order, index 1's ancestor is
			// index 0 and index 2's is index 1.
			Assert.AreSame(result.Classes.First(), result.Classes.Skip(1).First().Ancestor);
			Assert.AreSame(result.Classes.Skip(1).First(), result.Classes.Skip(2).First().Ancestor);
		}

		[TestMethod]
		public void Convert_Aggregation_Relationship()
		{
			var diagramViewModel = new CanvasViewModel
			{
				Name = null,
				Items = new ObservableCollection<DiagramEntityViewModelBase>()
			};

			var first = new EntityDiagramItemViewModel
			{
				Name = "First"
			};

			var second = new EntityDiagramItemViewModel
			{
				Name = "Second"
			};

			// first is the Source and second is the Target of the aggregation.
			var aggregation = new AggregationViewModel
			{
				Source = first,
				Target = second
			};

			// Unlike the inheritance links, this relationship is registered on its two endpoints
			// and also added to Items. The expected class count of two shows that relationship
			// items must not become classes.
			first.Relationships.Add(aggregation);
			second.Relationships.Add(aggregation);

			// Each endpoint gets one key attribute: first a foreign key, second a primary key.
			first.Attributes.Add(new AttributeViewModel
			{
				IsForeignKey = true,
				Name = "ForeignKey",
				DataType = DbDataType.Integer
			});

			second.Attributes.Add(new AttributeViewModel
			{
				IsPrimaryKey = true,
				Name = "PrimaryKey",
				DataType = DbDataType.Integer
			});

			diagramViewModel.Items.Add(first);
			diagramViewModel.Items.Add(second);
			diagramViewModel.Items.Add(aggregation);

			Diagram result = _converter.Convert(diagramViewModel);

			Assert.IsNotNull(result);
			Assert.AreEqual(2, result.Classes.Count);
			// The Source class is expected to hold exactly one aggregation, and that aggregation's
			// PartOf is expected to be the Source class itself.
			Assert.AreEqual(1, result.Classes.First().Aggregations.Count);
			Assert.AreEqual(result.Classes.First().Aggregations.First().PartOf,
				result.Classes.First());
		}

		[TestMethod]
		public void Convert_Composition_Relationship()
		{
			var diagramViewModel = new CanvasViewModel
			{
				Name = null,
				Items = new ObservableCollection<DiagramEntityViewModelBase>()
			};

			var first = new EntityDiagramItemViewModel
			{
				Name = "First"
			};

			var second = new EntityDiagramItemViewModel
			{
				Name = "Second"
			};

			// The setup matches the aggregation test, with a CompositionViewModel in its place;
			// the converted link is expected in the Source class's Compositions, with PartOf set
			// to that class.
			var composition = new CompositionViewModel
			{
				Source = first,
				Target = second
			};

			first.Relationships.Add(composition);
			second.Relationships.Add(composition);

			first.Attributes.Add(new AttributeViewModel
			{
				IsForeignKey = true,
				Name = "ForeignKey",
				DataType = DbDataType.Integer
			});

			second.Attributes.Add(new AttributeViewModel
			{
				IsPrimaryKey = true,
				Name = "PrimaryKey",
				DataType = DbDataType.Integer
			});

			diagramViewModel.Items.Add(first);
			diagramViewModel.Items.Add(second);
			diagramViewModel.Items.Add(composition);

			Diagram result = _converter.Convert(diagramViewModel);

			Assert.IsNotNull(result);
			Assert.AreEqual(2, result.Classes.Count);
			Assert.AreEqual(1, result.Classes.First().Compositions.Count);
			Assert.AreEqual(result.Classes.First().Compositions.First().PartOf,
				result.Classes.First());
		}

		[TestMethod]
		public void Convert_Association_Relationship()
		{
			var diagramViewModel = new CanvasViewModel
			{
				Name = null,
				Items = new ObservableCollection<DiagramEntityViewModelBase>()
			};

			var first = new EntityDiagramItemViewModel
			{
				Name = "First"
			};

			var second = new EntityDiagramItemViewModel
			{
				Name = "Second"
			};

			// The same layout again for an association: one entry in the Source class's
			// Associations, whose PartOf is expected to be that Source class.
			var association = new AssociationViewModel
			{
				Source = first,
				Target = second
			};

			first.Relationships.Add(association);
			second.Relationships.Add(association);

			first.Attributes.Add(new AttributeViewModel
			{
				IsForeignKey = true,
				Name = "ForeignKey",
				DataType = DbDataType.Integer
			});

			second.Attributes.Add(new AttributeViewModel
			{
				IsPrimaryKey = true,
				Name = "PrimaryKey",
				DataType = DbDataType.Integer
			});

			diagramViewModel.Items.Add(first);
			diagramViewModel.Items.Add(second);
			diagramViewModel.Items.Add(association);

			Diagram result = _converter.Convert(diagramViewModel);

			Assert.IsNotNull(result);
			Assert.AreEqual(2, result.Classes.Count);
			Assert.AreEqual(1, result.Classes.First().Associations.Count);
			Assert.AreEqual(result.Classes.First().Associations.First().PartOf,
				result.Classes.First());
		}
	}
}
