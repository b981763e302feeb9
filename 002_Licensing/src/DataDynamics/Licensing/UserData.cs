using System;

namespace DataDynamics.Licensing
{
	/// <summary>
	/// Provides user information storage
	/// </summary>
	public sealed class UserData
	{
		string _name;
		string _email;
		string _serial;
		string _admixture;

		/// <summary>
		/// Constructor of UserData
		/// </summary>
		/// <param name="name">User name</param>
		/// <param name="email">User email</param>
		/// <param name="serial">Serial</param>
		/// <param name="admixture">Machine admixture</param>
		public UserData(string name, string email, string serial, string admixture)
		{
			// Empty strings count as missing for name, email and serial, and throw
			// ArgumentNullException with the parameter name that callers switch on.
			if (string.IsNullOrEmpty(name))
				throw new ArgumentNullException("name");
			if (string.IsNullOrEmpty(email))
				throw new ArgumentNullException("email");
			if (string.IsNullOrEmpty(serial))
				throw new ArgumentNullException("serial");
			// The admixture may be empty but not null.
			if (admixture == null)
				throw new ArgumentNullException("admixture");

			// The delimiter used by Pack and Unpack; a field containing it would shift the later
			// fields when unpacked.
			const char delimiter = ';';
			const string errmsg = "Argument contains invalid characters";

			if (name.IndexOf(delimiter) != -1)
				throw new ArgumentException(errmsg, "name");
			if (email.IndexOf(delimiter) != -1)
				throw new ArgumentException(errmsg, "email");
			if (serial.IndexOf(delimiter) != -1)
				throw new ArgumentException(errmsg, "serial");
			if (admixture.IndexOf(delimiter) != -1)
				throw new ArgumentException(errmsg, "admixture");

			this._name = name;
			this._email = email;
			this._serial = serial;
			this._admixture = admixture;
		}

		/// <summary>
		/// Constructor of UserData
		/// </summary>
		/// <param name="PackedData">Packed data</param>
		public UserData(string PackedData)
		{
			Unpack(PackedData);
		}

		/// <summary>
		/// Returns user name
		/// </summary>
		public string Name
		{
			get
			{
				return this._name;
			}
		}

		/// <summary>
		/// Returns user email
		/// </summary>
		public string Email
		{
			get
			{
				return this._email;
			}
		}

		/// <summary>
		/// Returns serial number
		/// </summary>
		public string Serial
		{
			get
			{
				return this._serial;
			}
		}

		/// <summary>
		/// Returns the machine admixture
		/// </summary>
		public string Admixture
		{
			get
			{
				// Unpack can leave fields in any state; this one is never returned as null.
				return this._admixture ?? "";
			}
		}

		private void Unpack(string packed)
		{
			if (packed == null)
				throw new ArgumentNullException("packed");

			// Values are not rechecked here, so unpacked fields may be empty.
			string[] pieces = packed.Split(';');

			// More than four pieces are accepted and the extra ones are ignored; e.g. "a;b;c;d;e"
			// yields admixture "d".
			if (pieces == null || pieces.Length < 4)
				throw new ArgumentException("Packed data is not completely constructed", "packed");

			this._name = pieces[0];
			this._email = pieces[1];
			this._serial = pieces[2];
			this._admixture = pieces[3];
		}

		/// <summary>
		/// Returns the packed representation of user information
		/// </summary>
		/// <returns>User information packed into a string</returns>
		public string Pack()
		{
			// Produces "name;email;serial;admixture", the exact layout Unpack reads back.
			return String.Join(";", new string[] {
				this.Name,
				this.Email,
				this.Serial,
				this.Admixture
			});
		}

		/// <summary>
		/// Returns string representation of an object
		/// </summary>
		/// <returns>String representation of an object</returns>
		public override string ToString()
		{
			return string.Format("name:{0};e-mail:{1};serial{2};machineId:{3}", new string[] {
				this.Name,
				this.Email,
				this.Serial,
				this.Admixture
			});
		}

		#region Overrides to support sets

		/// <summary>
		/// Returns a value indicating whether the current object is equal than the specified one
		/// </summary>
		/// <param name="obj">The specified object to test for equality</param>
		/// <returns>True if the objects is equal to the specified object</returns>
		public override bool Equals(object obj)
		{
			if (obj == null || !(obj is UserData))
				return false;

			UserData that = (UserData) obj;

			// Comparison is ordinal and case-sensitive on all four fields.
			return
				this.Name.Equals(that.Name) &&
				this.Email.Equals(that.Email) &&
				this.Serial.Equals(that.Serial) &&
				this.Admixture.Equals(that.Admixture);
		}

		/// <summary>
		/// Returns the hash code of an object
		/// </summary>
		/// <returns>Hash code value</returns>
		public override int GetHashCode()
		{
			// Consistent with Equals since it hashes the same four fields.
			return
				this.Name.GetHashCode() ^
				this.Email.GetHashCode() ^
				this.Serial.GetHashCode() ^
				this.Admixture.GetHashCode();
		}



		#endregion

	}
}
