using System.Text;

namespace Norderio.Partner.Api.Client.Cases.Model {
    /// <summary>
    /// User permissions to resources. May not be complete depending on the alwaysIncludeMeta / alwaysIncludePermissions parameters.
    /// </summary>
    [System.Runtime.Serialization.DataContract(Name = "GetCase_200_response_meta_permissions")]
    public class GetCase200ResponseMetaPermissions : System.IEquatable<GetCase200ResponseMetaPermissions>, System.ComponentModel.DataAnnotations.IValidatableObject {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetCase200ResponseMetaPermissions" /> class.
        /// </summary>
        [Newtonsoft.Json.JsonConstructorAttribute]
        protected GetCase200ResponseMetaPermissions() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="GetCase200ResponseMetaPermissions" /> class.
        /// </summary>
        /// <param name="view">Whether the user can view resource..</param>
        /// <param name="edit">Whether the user can edit PII for the resource..</param>
        /// <param name="reassign">Whether the user can change the resource&#39;s agency..</param>
        /// <param name="share">Whether the user can manage access..</param>
        /// <param name="sharewith">Whether the user can add members to access list..</param>
        /// <param name="sharewithdownload">Whether the user can give members download access..</param>
        /// <param name="restrict">Whether the user can make membership/access permanent..</param>
        /// <param name="vieweventsfeed">Whether the user can view audit log of the resource..</param>
        /// <param name="editannotations">Whether the user can edit dispatch annotations..</param>
        /// <param name="editretention">Whether the user can change PII retention settings for the resource..</param>
        /// <param name="shareByReference">Whether the user can add their department agency as a member..</param>
        public GetCase200ResponseMetaPermissions(bool view = default(bool), bool edit = default(bool), bool reassign = default(bool), bool share = default(bool), bool sharewith = default(bool), bool sharewithdownload = default(bool), bool restrict = default(bool), bool vieweventsfeed = default(bool), bool editannotations = default(bool), bool editretention = default(bool), bool shareByReference = default(bool)) {
            // Every flag defaults to false, so a right not passed in is treated as not granted.
            // JSON deserialization uses the protected constructor, so a flag absent from the
            // payload also stays false. On output, EmitDefaultValue is true, which means false
            // flags are written explicitly. A consumer sees each denial as a value rather than as
            // a missing key.
            this.View = view;
            this.Edit = edit;
            this.Reassign = reassign;
            this.Share = share;
            this.Sharewith = sharewith;
            this.Sharewithdownload = sharewithdownload;
            this.Restrict = restrict;
            this.Vieweventsfeed = vieweventsfeed;
            this.Editannotations = editannotations;
            this.Editretention = editretention;
            this.ShareByReference = shareByReference;
        }

        /// <summary>
        /// Whether the user can view resource.
        /// </summary>
        /// <value>Whether the user can view resource.</value>
        [System.Runtime.Serialization.DataMember(Name = "view", EmitDefaultValue = true)]
        public bool View { get; set; }

        /// <summary>
        /// Whether the user can edit PII for the resource.
        /// </summary>
        /// <value>Whether the user can edit PII for the resource.</value>
        [System.Runtime.Serialization.DataMember(Name = "edit", EmitDefaultValue = true)]
        public bool Edit { get; set; }

        /// <summary>
        /// Whether the user can change the resource&#39;s agency.
        /// </summary>
        /// <value>Whether the user can change the resource&#39;s agency.</value>
        [System.Runtime.Serialization.DataMember(Name = "reassign", EmitDefaultValue = true)]
        public bool Reassign { get; set; }

        /// <summary>
        /// Whether the user can manage access.
        /// </summary>
        /// <value>Whether the user can manage access.</value>
        [System.Runtime.Serialization.DataMember(Name = "share", EmitDefaultValue = true)]
        public bool Share { get; set; }

        /// <summary>
        /// Whether the user can add members to access list.
        /// </summary>
        /// <value>Whether the user can add members to access list.</value>
        [System.Runtime.Serialization.DataMember(Name = "sharewith", EmitDefaultValue = true)]
        public bool Sharewith { get; set; }

        /// <summary>
        /// Whether the user can give members download access.
        /// </summary>
        /// <value>Whether the user can give members download access.</value>
        [System.Runtime.Serialization.DataMember(Name = "sharewithdownload", EmitDefaultValue = true)]
        public bool Sharewithdownload { get; set; }

        /// <summary>
        /// Whether the user can make membership/access permanent.
        /// </summary>
        /// <value>Whether the user can make membership/access permanent.</value>
        [System.Runtime.Serialization.DataMember(Name = "restrict", EmitDefaultValue = true)]
        public bool Restrict { get; set; }

        /// <summary>
        /// Whether the user can view audit log of the resource.
        /// </summary>
        /// <value>Whether the user can view audit log of the resource.</value>
        [System.Runtime.Serialization.DataMember(Name = "vieweventsfeed", EmitDefaultValue = true)]
        public bool Vieweventsfeed { get; set; }

        /// <summary>
        /// Whether the user can edit dispatch annotations.
        /// </summary>
        /// <value>Whether the user can edit dispatch annotations.</value>
        [System.Runtime.Serialization.DataMember(Name = "editannotations", EmitDefaultValue = true)]
        public bool Editannotations { get; set; }

        /// <summary>
        /// Whether the user can change PII retention settings for the resource.
        /// </summary>
        /// <value>Whether the user can change PII retention settings for the resource.</value>
        [System.Runtime.Serialization.DataMember(Name = "editretention", EmitDefaultValue = true)]
        public bool Editretention { get; set; }

        /// <summary>
        /// Whether the user can add their department agency as a member.
        /// </summary>
        /// <value>Whether the user can add their department agency as a member.</value>
        [System.Runtime.Serialization.DataMember(Name = "shareByReference", EmitDefaultValue = true)]
        public bool ShareByReference { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString() {
            // Bool values are appended through their own ToString, so each line reads "True" or
            // "False". An all-default instance prints "False" for all eleven flags.
            StringBuilder sb = new StringBuilder();
            sb.Append("class GetCase200ResponseMetaPermissions {\n");
            sb.Append("  View: ").Append(View).Append("\n");
            sb.Append("  Edit: ").Append(Edit).Append("\n");
            sb.Append("  Reassign: ").Append(Reassign).Append("\n");
            sb.Append("  Share: ").Append(Share).Append("\n");
            sb.Append("  Sharewith: ").Append(Sharewith).Append("\n");
            sb.Append("  Sharewithdownload: ").Append(Sharewithdownload).Append("\n");
            sb.Append("  Restrict: ").Append(Restrict).Append("\n");
            sb.Append("  Vieweventsfeed: ").Append(Vieweventsfeed).Append("\n");
            sb.Append("  Editannotations: ").Append(Editannotations).Append("\n");
            sb.Append("  Editretention: ").Append(Editretention).Append("\n");
            sb.Append("  ShareByReference: ").Append(ShareByReference).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson() {
            // Key names come from the DataMember attributes rather than the property names. All
            // keys are lowercase except "shareByReference". Every flag appears in the output,
            // including false ones, because each member sets EmitDefaultValue to true.
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input) {
            // Any argument that is not this type becomes null after the cast and so compares
            // unequal.
            return this.Equals(input as GetCase200ResponseMetaPermissions);
        }

        /// <summary>
        /// Returns true if GetCase200ResponseMetaPermissions instances are equal
        /// </summary>
        /// <param name="input">Instance of GetCase200ResponseMetaPermissions to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(GetCase200ResponseMetaPermissions input) {
            if (input == null)
                return false;

            // Instances are equal only when all eleven flags match. For bool, "==" and Equals
            // agree, so each pair of checks amounts to one comparison. Evaluation stops at the
            // first flag that differs. For example, two instances differing only in Restrict
            // return false after seven comparisons. A new flag must be added both here and to the
            // constructor, ToString and the properties. Otherwise it would be ignored when
            // instances are compared.
            return (
                    this.View == input.View ||
                    (this.View.Equals(input.View))
                ) && 
                (
                    this.Edit == input.Edit ||
                    (this.Edit.Equals(input.Edit))
                ) && 
                (
                    this.Reassign == input.Reassign ||
                    (this.Reassign.Equals(input.Reassign))
                ) && 
                (
                    this.Share == input.Share ||
                    (this.Share.Equals(input.Share))
                ) && 
                (
                    this.Sharewith == input.Sharewith ||
                    (this.Sharewith.Equals(input.Sharewith))
                ) && 
                (
                    this.Sharewithdownload == input.Sharewithdownload ||
                    (this.Sharewithdownload.Equals(input.Sharewithdownload))
                ) && 
                (
                    this.Restrict == input.Restrict ||
                    (this.Restrict.Equals(input.Restrict))
                ) && 
                (
                    this.Vieweventsfeed == input.Vieweventsfeed ||
                    (this.Vieweventsfeed.Equals(input.Vieweventsfeed))
                ) && 
                (
                    this.Editannotations == input.Editannotations ||
                    (this.Editannotations.Equals(input.Editannotations))
                ) && 
                (
                    this.Editretention == input.Editretention ||
                    (this.Editretention.Equals(input.Editretention))
                ) && 
                (
                    this.ShareByReference == input.ShareByReference ||
                    (this.ShareByReference.Equals(input.ShareByReference))
                );
        }

        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <returns>Validation Result</returns>
        System.Collections.Generic.IEnumerable<System.ComponentModel.DataAnnotations.ValidationResult> System.ComponentModel.DataAnnotations.IValidatableObject.Validate(System.ComponentModel.DataAnnotations.ValidationContext validationContext) {
            // No combination of flags is rejected. For example, Edit true with View false, or
            // Sharewithdownload true with Sharewith false, still validates. Any consistency
            // between related rights has to be enforced by whoever reads these flags.
            yield break;
        }
    }
}
