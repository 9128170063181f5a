/*
 * Binds a list of Category items to an adapter view. Count, the indexer and the item id come
 * straight from the list and the position. GetView fills a Category_Grid_Item view with each
 * item's name and icon bitmap.
 */
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Mobile_Reviewer.Models;
using System.Collections.Generic;

namespace Mobile_Reviewer
    {
    public class CategoriesAdapter : BaseAdapter<Category>
        {
        private List<Category> items;
        private Activity context;

        public CategoriesAdapter(Activity context, List<Category> items)
            {
            this.context = context;
            this.items = items;
            }

        /// <summary>
        /// The id is just the position, so the same item gets a new id whenever the list it sits in
        /// changes order.
        /// </summary>
        public override long GetItemId(int position)
            {
            return position;
            }

        public override Category this[int position]
            {
            get { return items[position]; }
            }

        public override int Count
            {
            get { return items.Count; }
            }

        public override View GetView(int position, View convertView, ViewGroup parent)
            {
            var item = items[position];
            View view = convertView;

            if (view == null) // otherwise create a new one
                view = context.LayoutInflater.Inflate(Resource.Layout.Category_Grid_Item, null);

            // Both child views are looked up and refilled on every call, recycled or not, because
            // a recycled view still shows the item it held before.
            var picture = view.FindViewById<ImageView>(Resource.Id.img_Icon);
            var name = view.FindViewById<TextView>(Resource.Id.txt_Name);

            name.Text = item.Name;
            picture.SetImageBitmap(item.IconImage);

            return view;
            }
        }
    }
