/*
 * Checks an in-memory XML document against a schema by re-reading its serialized text through a
 * validating reader. Validation errors arrive through the handler and are recorded in one message
 * field. ValidateDocument clears that field, reads to the end, and reports success when the field
 * is still empty; the properties expose that result until the next call.
 */
using System.IO;
using System.Xml;
using System.Text;
using System.Xml.Schema;

namespace Telerik.RadTreeviewUtils
{
	internal class XmlDocumentValidator
	{
		protected string	validationMessage = string.Empty;

		#region Constructors

		internal XmlDocumentValidator() {}

		#endregion

		#region Operations

		internal bool ValidateDocument(System.Xml.XmlDocument xmlDoc, System.Xml.XmlTextReader xsdDoc) 
		{
			ClearValidationResult();

            System.Xml.Schema.XmlSchemaCollection schemaCol = new XmlSchemaCollection();
			schemaCol.Add("", xsdDoc);

            // The document is read back from its own text, so every character is validated as
            // it stands.
            System.Xml.XmlTextReader xmlReader = new System.Xml.XmlTextReader( new StringReader( xmlDoc.OuterXml ) );
			// With no resolver, neither reader fetches external resources.
			xmlReader.XmlResolver = null;
			System.Xml.XmlValidatingReader vreader = new XmlValidatingReader(xmlReader);
			vreader.XmlResolver = null;
			vreader.Schemas.Add(schemaCol);
			vreader.ValidationEventHandler += new System.Xml.Schema.ValidationEventHandler(ValidationErrorHandler);
			while (vreader.Read()); 
			vreader.Close();

			return !LastValidationFailed;
		}

		#endregion

		#region Properties

		public string LastValidationMessage
		{
			get { return validationMessage; }
		}

		public bool LastValidationFailed 
		{
			// Failure is judged only by a non-empty message.
			get { return validationMessage != string.Empty; }
		}

		#endregion

		#region Event Handlers

		private void ValidationErrorHandler(object sender, System.Xml.Schema.ValidationEventArgs args) 
		{
            // Each event overwrites the last, so only the final error message survives.
            validationMessage = args.Message;
		}

		#endregion

		#region Helpers

		private void ClearValidationResult() 
		{
			validationMessage = string.Empty;
		}

		#endregion
	}
}
