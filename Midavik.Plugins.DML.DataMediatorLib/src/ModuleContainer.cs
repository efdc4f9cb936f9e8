using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Midavik.Plugins.DML.DataMediatorLib
{
    /// <summary>
    /// Base for the module holders: it loads one plugin assembly from the application folder and
    /// keeps the single instance that implements a given interface.
    /// </summary>
    public class ModuleContainer
    {
        #region MemberVars

        private DataMediatorManager _dmManager;
        private bool _registered;
        private object _modObj;

        #endregion MemberVars

        #region Properties

        public DataMediatorManager DmManager
        {
            get { return this._dmManager; }
        }

        protected bool Registered
        {
            get { return this._registered; }
        }

        protected object ModObj
        {
            get { return this._modObj; }
        }

        #endregion Properties

        public ModuleContainer(DataMediatorManager dmManager)
        {
            this._modObj = null;
            this._dmManager = dmManager;
            this._registered = false;
        }

        #region Protected Virtual Methods

        /// <summary>
        /// Returns false when already registered or when no instance could be made, so a container
        /// registers at most once and stays unregistered after a failed attempt.
        /// </summary>
        protected virtual Boolean Register(string strDLLName, Type interfaceType)
        {
            // Don't allow registration if the Module is already registered
            if (this._registered)
                return false;

            // Set the instance and registration variables
            this._modObj = this.RegisterModule(strDLLName, interfaceType);
            if (this._modObj == null)
                return false;
            this._registered = true;
            return true;
        }

        #endregion Protected Virtual Methods

        /// <summary>
        /// Returns null instead of throwing on every failure, including load errors caught below,
        /// so a missing or faulty module only leaves its container unregistered.
        /// </summary>
        private object RegisterModule(string strDLLName, Type interfaceType)
        {
            try
            {
                // Use DirectoryInfo object for directory related operations
                DirectoryInfo dirInfoPlugIn = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);

                // Try to match the files in the application directory using the module file name as pattern
                // store the result in FileInfo object array
                FileInfo[] fileInfoDims = dirInfoPlugIn.GetFiles(strDLLName);

                // GetFiles never returns null, so the case that matters in practice is the count
                // check below.
                if (fileInfoDims == null)
                {
                    return null;
                }

                // check if the file is only one as we are searching for a single module file

                if (fileInfoDims.Length != 1)
                {
                    // No match or several matches (the name may hold wildcards) both count as
                    // failure.
                    return null;
                }

                // Load the assembly from the file
                Assembly assemblyPlugIn = Assembly.LoadFile(fileInfoDims[0].FullName);

                // Go through all the available types to find the specific type 
                List<Type> typePlugInList = new List<Type>();

                // Add all the available Types
                typePlugInList.AddRange(assemblyPlugIn.GetTypes());

                // Search for the required plugin based on the requested interface
                object objPlugIn = null;
                // Keeps types that implement the interface directly or through inheritance, since
                // GetInterfaces lists every interface of the type.
                List<Type> filteredList = typePlugInList.FindAll(delegate(Type t)
                    {
                        List<Type> listPlugInInterface = new List<Type>(t.GetInterfaces());
                        return listPlugInInterface.Contains(interfaceType);
                    });

                if (filteredList == null)
                {
                    return null;
                }

                // Two implementing types would be ambiguous, so this refuses rather than picking
                // one.
                if (filteredList.Count != 1)
                {
                    return null;
                }

                // Create an instance of the type implementing the interface
                objPlugIn = assemblyPlugIn.CreateInstance(filteredList[0].FullName);

                // CreateInstance needs a public parameterless constructor; otherwise it throws and
                // the catch returns null.
                return objPlugIn;
            }
            catch
            {
                return null;
            }
        }
    }
}
