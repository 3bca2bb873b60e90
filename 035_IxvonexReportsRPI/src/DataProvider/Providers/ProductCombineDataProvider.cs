using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Ixvonex.Reports.RPI.Main;
using Ixvonex.Reports.RPI.DataProvider.Entities;
using Ixvonex.Reports.RPI.DataProvider.Helpers;
using Ixvonex.Reports.RPI.Common;
using Ixvonex.Reports.RPI.Localization;
using System.Data.SqlTypes;
using System.Data;
using System.Data.Common;

namespace Ixvonex.Reports.RPI.DataProvider.Providers
{
    /// <summary>
    /// The Product Combine data provider class
    /// </summary>
    internal class ProductCombineDataProvider : DataProviderBase
    {
        #region Properties

        /// <summary>
        /// Gets the name of the data provider module
        /// </summary>
        /// <value>The name of the module</value>
        public override string ModuleName
        {
            get { return "ProductCombine"; }
        }

        #region tblProductCombine Mapping

        /// <summary>
        /// Only the id, name and short name columns are mapped into the table mapping below; the
        /// status, DLM and ULM mappings declared here are not used by it.
        /// </summary>
        protected DataTableMapping ProductCombine = new DataTableMapping("tblProductCombine", "ProductCombine");
        protected DataColumnMapping ProductCnId = new DataColumnMapping("ProductCn_Id", "ProductCnIdColumn");
        protected DataColumnMapping ProductCombineName = new DataColumnMapping("ProductCnName", "ProductCombineNameColumn");
        protected DataColumnMapping ProductCombineShortName = new DataColumnMapping("ProductCnShortName", "ProductCombineShortNameColumn");
        protected DataColumnMapping Status = new DataColumnMapping("Status", "StatusColumn");
        protected DataColumnMapping DLM = new DataColumnMapping("DLM", "DLMColumn");
        protected DataColumnMapping ULM = new DataColumnMapping("ULM", "ULMColumn");

        #endregion

        /// <summary>
        /// Gets the tables mapped as part of the class.
        /// </summary>
        /// <value>The table mapping.</value>
        protected override IDictionary<string, DataTableMapping> TableMapping
        {
            get
            {
                // The mapping is built once on first access and cached in _tableMapping, so every
                // later GetData call copies the same DataTableMapping instance.
                if (_tableMapping == null)
                {
                    _tableMapping = new Dictionary<string, DataTableMapping>();

                    DataTableMapping productCombine = new DataTableMapping(ProductCombine.SourceTable, ProductCombine.DataSetTable);
                    productCombine.ColumnMappings.AddRange(new DataColumnMapping[] { ProductCnId, ProductCombineName, ProductCombineShortName });

                    _tableMapping.Add(ProductCombine.DataSetTable, productCombine);
                }

                return _tableMapping;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ProductCombineDataProvider"/> class.
        /// </summary>
        public ProductCombineDataProvider()
        {
        }

        #endregion

        /// <summary>
        /// Gets the product combine data set.
        /// </summary>
        /// <returns></returns>
        public ProductCombineDataSet GetData()
        {
            ProductCombineDataSet dataSet = new ProductCombineDataSet();

            try
            {
                SqlDataAdapter da = new SqlDataAdapter();

                SqlCommand command = new SqlCommand(ScriptProvider.ProductCombine, DatabaseConnection);
                command.CommandTimeout = 30;
                command.CommandType = CommandType.StoredProcedure;

                da.SelectCommand = command;

                //setting up table mapping
                da.TableMappings.Add(CopyOfTableMapping(ProductCombine.DataSetTable));

                // Filling with the source table name lets the adapter's mapping route the rows
                // into the ProductCombine table of the typed dataset.
                da.Fill(dataSet, ProductCombine.SourceTable);
            }
            catch (SystemException e)
            {
                // Only SystemException is caught, and it is rethrown with just the module name and
                // the message, so the original stack trace and inner exception are dropped.
                throw new SystemException(String.Format(Resource.ReportBuildingError, ModuleName, e.Message));
            }
            finally
            {
                // The connection is closed whether the fill succeeds or fails.
                DatabaseConnection.Close();
            }

            return dataSet;
        }

        /// <summary>
        /// Gets the product combine list.
        /// </summary>
        /// <returns></returns>
        public List<ProductCombineEntity> GetList()
        {
            return GetFilledList(GetData().ProductCombine.DefaultView);
        }

        /// <summary>
        /// Gets the product combine list filtered with specified expression.
        /// </summary>
        /// <param name="filterExpression">The filter expression.</param>
        /// <returns></returns>
        public List<ProductCombineEntity> GetList(string filterExpression)
        {
            ProductCombineDataSet dataSet = GetData();
            // A filter expression that the DataView cannot parse throws here, before any entity is
            // built.
            dataSet.ProductCombine.DefaultView.RowFilter = filterExpression;
            return GetFilledList(dataSet.ProductCombine.DefaultView);
        }

        /// <summary>
        /// Fills the product combine list.
        /// </summary>
        /// <param name="productCombineView">The product combine view.</param>
        /// <returns></returns>
        private List<ProductCombineEntity> GetFilledList(DataView productCombineView)
        {
            // The list stays null until the first row, so an empty or fully filtered view yields
            // null rather than an empty list; callers must check for null.
            List<ProductCombineEntity> productCombineList = null;

            try
            {
                foreach (DataRowView rowView in productCombineView)
                {
                    if (productCombineList == null)
                    {
                        productCombineList = new List<ProductCombineEntity>();
                    }

                    // The id is parsed from its string form, so a DBNull id gives an empty string
                    // and fails to parse, which surfaces as the wrapped exception below.
                    productCombineList.Add(new ProductCombineEntity(long.Parse(rowView[ProductCnId.DataSetColumn].ToString()),
                        rowView[ProductCombineName.DataSetColumn].ToString(), rowView[ProductCombineShortName.DataSetColumn].ToString(),
                        DateTime.MinValue, "", -1));
                }
            }
            catch (Exception ex)
            {
                throw new Exception(String.Format(Resource.EntityProcessingException, this.GetType(), ModuleName), ex);
            }

            return productCombineList;
        }
    }
}
