/*
 * Checks that a cloned order has its own copy of each frame index list: adding frame 1 to the
 * clone leaves the original's datalist at frames 0 and 2.
 */
using clsImgAggrPrj;
using Xunit;

namespace clsImgAggrPrj.Tests
{
    public class EigerHdfOrderTests
    {
        /// <summary>
        /// Builds an order for a single file, a.h5, with one datalist, data_000001, listing the
        /// given frames.
        /// </summary>
        static stMainOrder Order(params int[] arrIndex)
        {
            return new stMainOrder(1, new[] { new stEigerFileInfo(1, "a.h5", new[] { new stDatalistInfo(1, 0, "data_000001", arrIndex) }) });
        }

        [Fact]
        public void Index_added_to_a_clone_leaves_the_original_as_it_was()
        {
            clsEigerHdfOrder cOrder = new clsEigerHdfOrder(1, 1, 1, false, false, false, "a.h5", false, Order(0, 2));
            clsEigerHdfOrder cCopy = cOrder.Clone();
            cCopy.AddOrder(Order(1));

            Assert.True(cCopy.IsExists("a.h5", "data_000001", 1));
            Assert.False(cOrder.IsExists("a.h5", "data_000001", 1));
            Assert.Equal(new[] { 0, 2 }, cOrder.Order.Files[0].Datalists[0].Indexes);
        }
    }
}
