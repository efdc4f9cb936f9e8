using System;
using System.Collections.Generic;
using System.Reflection;

namespace PribeTia.Framework.LayerDataLib
{
    /// <summary>
    ///   A simple clone maker.
    /// </summary>
    /// <typeparam name="TClone">
    ///   The type of the object for which the cloning operation is defined.
    /// </typeparam>
    /// <remarks>
    ///   This class uses a field by field clone operation.<br/>
    ///   Types that have a reference to itself - directly or indirectly -  will not work.<br/>
    ///   Be aware that actual clone operations will be done on the type and all parent types needed by TClone.
    /// It is , therefore, of outmost importance to implement the type TClone in a way could be cloned by such a field by
    /// field operation.
    /// It should be implemented as some kind of POCO - type. But the POCO type may be empty. That is supported.
    /// </remarks>
    public class SimpleTypeCloneMaker<TClone>:ICloneMaker where TClone :new()
    {
        /// <summary>
        ///   A dictionary to link a type with its fields.
        ///   This will include all fields need for cloning of the full type TClone.
        /// </summary>
        private static Dictionary<Type, List<FieldInfo>> cloneTypeFieldInfo;

        /// <summary>
        ///   A dictionary to link a type with its constructor;
        /// </summary>
        private static Dictionary<Type,ConstructorInfo> type2Constructor;

        /// <summary>
        ///   An empty list of types - to be used for the GetConstructor - method
        /// </summary>
        private static readonly Type[] emptyTypes;

        /// <summary>
        ///   Initializes the <see cref="SimpleTypeCloneMaker{TClone}" /> class.
        /// </summary>
        static SimpleTypeCloneMaker()
        {
            // Set first, because FillTypes passes it to GetConstructor.
            emptyTypes = new Type[0];
            cloneTypeFieldInfo = new Dictionary<Type, List<FieldInfo>>();
            type2Constructor = new Dictionary<Type, ConstructorInfo>();
            // The tables are built once per TClone and are only read afterwards.
            FillTypes(typeof(TClone));
        }

        /// <summary>
        /// Gets an enumeration serving the fields of the specified type.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>An enumeration serving the field information</returns>
        private static IEnumerable<FieldInfo> GetFields(Type type)
        {
            // DeclaredOnly gives each class level its own fields once. Private fields of base
            // types are reached only by the base-type walk in FillTypes.
            var infos = type.GetFields(BindingFlags.DeclaredOnly | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public | BindingFlags.FlattenHierarchy);
            foreach (var info in infos)
            {
                // Fields marked DoNotClone are neither copied nor scanned for nested types, so the
                // copy keeps the value its constructor set.
                if(DoNotCloneAttribute.DoNotClone(info))
                    continue;
                yield return info;
            }
        }

        /// <summary>
        ///   Recursively fills the type2Constructor - dictionary - and
        ///   the clone type dictionary for the provided type.
        /// </summary>
        /// <param name="type">
        ///   The type.
        /// </param>
        private static void FillTypes(Type type)
        {
            // This also stops the recursion for a type that refers to itself, since its entry is
            // stored before its fields are scanned.
            if (cloneTypeFieldInfo.ContainsKey(type)) return;
            var constructorInfo = type.GetConstructor(emptyTypes);
            // A type without a public parameterless constructor, such as an array, is not
            // registered, so fields of that type share the source's reference.
            if (constructorInfo == null) return;
            type2Constructor[type] = constructorInfo;

            var fieldInfos = new List<FieldInfo>(GetFields(type));
            for (var theType = type.BaseType; theType != typeof(object); theType = theType.BaseType)
            {
                fieldInfos.AddRange(GetFields(theType));
            }
            
            cloneTypeFieldInfo[type] = fieldInfos;
            FillTypesForFields(fieldInfos);
        }

        /// <summary>
        ///   Fills the clone type dictionary for each field in fields that may be cloned.
        /// </summary>
        /// <param name="fields">
        ///   The field list.
        /// </param>
        private static void FillTypesForFields(IEnumerable<FieldInfo> fields)
        {
            foreach (var fieldInfo in fields)
            {
                // Strings, delegates and value types never get a table entry. Strings and value
                // types are assigned directly when copying.
                if(fieldInfo.FieldType == typeof(string) ||  fieldInfo.FieldType.IsSubclassOf(typeof(Delegate)) || !fieldInfo.FieldType.IsClass)
                    continue;
                FillTypes(fieldInfo.FieldType);
            }
        }

        /// <summary>
        /// Clones the fields.
        /// </summary>
        /// <param name="dest">The destination.</param>
        /// <param name="src">The source.</param>
        /// <param name="fields">The list of fields to clone.</param>
        private static void CloneFields(object dest, object src, IEnumerable<FieldInfo> fields)
        {
            foreach (var fieldInfo in fields)
            {
                // Delegate fields, event backing fields included, keep what the new object's
                // constructor set, so the source's handlers are not carried over.
                if(fieldInfo.FieldType.IsSubclassOf(typeof(Delegate)))
                    continue;
                var v = fieldInfo.GetValue(src);
                // The nested copy is built from the field's declared type, not the runtime type of
                // v. A null value is copied as null.
                if (v != null && cloneTypeFieldInfo.ContainsKey(fieldInfo.FieldType))
                {
                    var cloneValue = type2Constructor[fieldInfo.FieldType].Invoke( new object[0]);
                    CloneFields(cloneValue,v,fieldInfo.FieldType);
                    fieldInfo.SetValue(dest,cloneValue);
                }
                else
                {
                    fieldInfo.SetValue(dest,v);
                }
            }
        }

        /// <summary>
        /// Clones the fields.
        /// </summary>
        /// <param name="dest">The destination.</param>
        /// <param name="src">The source.</param>
        /// <param name="type">The type.</param>
        private static void CloneFields(object dest, object src,Type type)
        {
            if (!cloneTypeFieldInfo.ContainsKey(type)) return;
            CloneFields(dest,src,cloneTypeFieldInfo[type]);
        }

        /// <summary>
        /// Clones the specified source.
        /// </summary>
        /// <param name="src">The source.</param>
        /// <returns></returns>
        public static TClone Clone(TClone src)
        {
            // If there is any field to copy, a null src throws when that field is read.
            var ret = new TClone();
            CloneFields(ret,src,typeof(TClone));
            return ret;
        }

        /// <summary>
        /// Clones the specified source.
        /// </summary>
        /// <param name="src">An object of type TClone.</param>
        /// <returns>An object of type TClone</returns>
        object ICloneMaker.Clone(object src)
        {
            return Clone((TClone)src);
        }
    }
}
