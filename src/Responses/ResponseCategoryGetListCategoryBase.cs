/*
 * A category node with an optional parent link, used for platform category lists. The name and id
 * chains are built by walking the parent links from the category up to the root. The path
 * properties reverse that chain to root-first order and join it with backslashes.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace telverio.EcommerceSync.UI.Models.Responses
{
    public class ResponseCategoryGetListCategoryBase
    {
        [XmlIgnore]
        public virtual string category_id { get; set; }

        [XmlIgnore]
        public virtual string name { get; set; }

        [JsonIgnore, XmlIgnore]
        public ResponseCategoryGetListCategoryBase parent { get; set; }

        [JsonIgnore, XmlIgnore]
        public List<string> path_list => getPath(this);

        [JsonIgnore, XmlIgnore]
        public List<string> path_ids_list => getPath(this, true);

        [JsonIgnore, XmlIgnore]
        public string path
        {
            get
            {
                var path = getPath(this);

                // The list starts with the category's own name, so removing the first match drops
                // the category itself. Example: Root > Shoes > Boots gives [Boots, Shoes, Root],
                // which becomes "Root\Shoes".
                path.Remove(name);
                path.Reverse();

                return string.Join("\\", path.ToArray());
            }
        }

        [JsonIgnore, XmlIgnore]
        public string full_path
        {
            get
            {
                var path = getPath(this);

                // For the same chain, full_path gives "Root\Shoes\Boots".
                path.Reverse();

                return string.Join("\\", path.ToArray());
            }
        }

        //PRIVATE
        private static List<string> getPath(ResponseCategoryGetListCategoryBase category, bool idMode = false)
        {
            // Recursion stops only at a category whose parent is null, so the parent chain must
            // end and not loop.
            var path = new List<string> { idMode ? category.category_id : category.name, };

            if (category.parent != null)
            {
                path.AddRange(getPath(category.parent, idMode));
            }

            return path;
        }
    }
}
