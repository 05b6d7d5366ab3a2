using System;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Welvolor.Fedicom.v3 
{ 
    /// <summary>
    /// Wraps the access token returned by the login request. Equality is an ordinal comparison of
    /// the token text.
    /// </summary>
    [DataContract]
    public class Token :  IEquatable<Token>
    { 
        /// <summary>
        /// Petición de acceso al API. Devuelve un token para peticiones a métodos o un error si es incorrecta. El tiempo máximo de inactividad es de 10 minutos.
        /// </summary>
        /// <value>Petición de acceso al API. Devuelve un token para peticiones a métodos o un error si es incorrecta. El tiempo máximo de inactividad es de 10 minutos.</value>
        [DataMember(Name="auth_token")]
        public string AuthToken { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class Token {\n");
            // ToString prints the token in full, so this output carries the credential wherever it
            // is written.
            sb.Append("  AuthToken: ").Append(AuthToken).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public string ToJson()
        {
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="obj">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // The exact-type check keeps Equals symmetric between this class and any subclass.
            return obj.GetType() == GetType() && Equals((Token)obj);
        }

        /// <summary>
        /// Returns true if Token instances are equal
        /// </summary>
        /// <param name="other">Instance of Token to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(Token other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            // Two tokens are equal when both are null or both hold the same text.
            return 
                (
                    AuthToken == other.AuthToken ||
                    AuthToken != null &&
                    AuthToken.Equals(other.AuthToken)
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = 41;
                // A null token leaves the hash at its seed of 41.
                if (AuthToken != null)
                    hashCode = hashCode * 59 + AuthToken.GetHashCode();
                return hashCode;
            }
        }

        #region Operators
        #pragma warning disable 1591

        /// <summary>
        /// object.Equals handles nulls first, so comparing two null tokens yields true and one null
        /// yields false.
        /// </summary>
        public static bool operator ==(Token left, Token right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(Token left, Token right)
        {
            return !Equals(left, right);
        }

        #pragma warning restore 1591
        #endregion Operators
    }
}
