/*
 * Plain record that pairs a prompt type id and name with its image.
 */
using Xamarin.Forms;

namespace Braveno.Models
{
   public class PromptTypeModel
    {
        public int PromptTypeId { get; set; }
        public string PromptTypeName { get; set; }
        public ImageSource PromptTypeImage { get; set; }

    }
}
