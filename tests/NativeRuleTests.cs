/*
 * Checks Module1's native containers and the volume ramp directly, on memory from Module1.@new, by
 * reading fields at the byte offsets of their layouts. Both rings are checked for pushes bounded
 * by capacity that drop the oldest element, for pops and for wrap-around. The short vector is
 * checked for reserving without growing its size, and the interpolator for its step toward the
 * target. SharedBuffers is checked for the turn in which buffers are handed out and the order in
 * which filled ones are taken.
 */
using System;
using Xunit;

// The native containers and the volume ramp that the streaming jobs rest on, in Module1's own
// functions over @new memory.
public unsafe class NativeRuleTests
{
    [Fact]
    public void ByteRingWrapsOverwritesTheOldestWhenFullAndPops()
    {
        // Capacity 4; the 20 bytes match ByteRing, whose count sits at +16.
        boost.ByteRing* ring = Module1.ByteRingCtor((boost.ByteRing*)Module1.@new(20U), 4U, null);
        for (byte value = 1; value <= 5; value++)
        {
            Module1.ByteRingPushBack(ring, value);
        }
        // Full at 4: the fifth push overwrote 1, and the front moved with the back.
        Assert.Equal(4, *(int*)((IntPtr)ring + 16));
        Assert.Equal(new byte[] { 2, 3, 4, 5 }, new[] { *Module1.ByteRingAt(ring, 0U), *Module1.ByteRingAt(ring, 1U), *Module1.ByteRingAt(ring, 2U), *Module1.ByteRingAt(ring, 3U) });
        // Three pops leave only 5; pushing 6 then gives a count of 2.
        Module1.ByteRingPopFront(ring);
        Module1.ByteRingPopFront(ring);
        Module1.ByteRingPopFront(ring);
        Module1.ByteRingPushBack(ring, 6);
        // The front wrapped past the end of storage; index 1 wraps back to its start.
        Assert.Equal(2, *(int*)((IntPtr)ring + 16));
        Assert.Equal(5, *Module1.ByteRingAt(ring, 0U));
        Assert.Equal(6, *Module1.ByteRingAt(ring, 1U));
        Module1.ByteRingDtor(ring);
    }

    [Fact]
    public void BufferRingWrapsOverwritesTheOldestWhenFullAndPops()
    {
        boost.BufferRing* ring = Module1.BufferRingCtor((boost.BufferRing*)Module1.@new(20U), 3U, null);
        for (int value = 1; value <= 4; value++)
        {
            // These pointer values are never real buffers; the test only compares them as stored.
            Module1.BufferRingPushBack(ring, (SharedBuffer*)(value * 16));
        }
        Assert.Equal(3, *(int*)((IntPtr)ring + 16));
        Assert.Equal(2 * 16, *(int*)Module1.BufferRingAt(ring, 0U));
        Assert.Equal(4 * 16, *(int*)Module1.BufferRingAt(ring, 2U));
        // Popping 32 and pushing 80 shifts the contents to 48, 64, 80.
        Module1.BufferRingPopFront(ring);
        Module1.BufferRingPushBack(ring, (SharedBuffer*)(5 * 16));
        Assert.Equal(new[] { 3 * 16, 4 * 16, 5 * 16 }, new[] { *(int*)Module1.BufferRingAt(ring, 0U), *(int*)Module1.BufferRingAt(ring, 1U), *(int*)Module1.BufferRingAt(ring, 2U) });
        Module1.BufferRingDtor(ring);
    }

    [Fact]
    public void ShortVectorBuyOfNothingLeavesAnEmptyVector()
    {
        // A block from @new is all zero, which is an empty vector: its first pointer is at +12 and
        // its capacity end at +20.
        std.ShortVector* vector = (std.ShortVector*)Module1.@new(24U);
        Assert.False(Module1.ShortVectorBuy(vector, 0U));
        Assert.Equal(0, *(int*)((IntPtr)vector + 12));
        Assert.Equal(0U, Module1.ShortVectorSize(vector));
        // Reserving 3 shorts gives 6 bytes of capacity but leaves the size at 0, so index 0 is
        // still out of range.
        Assert.True(Module1.ShortVectorBuy(vector, 3U));
        Assert.Equal(6, *(int*)((IntPtr)vector + 20) - *(int*)((IntPtr)vector + 12));
        Assert.Equal(0U, Module1.ShortVectorSize(vector));
        Assert.Throws<ArgumentException>(() => Module1.ShortVectorAt(vector, 0U));
        Module1.ShortVectorTidy(vector);
    }

    [Fact]
    public void VolumeInterpolatorStepsAFractionTowardTheTarget()
    {
        VolumeInterpolator* volume = Module1.VolumeInterpolatorCtor((VolumeInterpolator*)Module1.@new(12U));
        // One step from construction gives a gain (+4) of 1.
        Module1.VolumeInterpolatorStep(volume);
        Assert.Equal(1f, *(float*)((IntPtr)volume + 4));
        *(float*)volume = 0f;
        Module1.VolumeInterpolatorStep(volume);
        Module1.VolumeInterpolatorStep(volume);
        Assert.Equal(0.81f, *(float*)((IntPtr)volume + 4), 5);
    }

    [Fact]
    public void SharedBuffersAreFilledInTurnAndTakenOldestFirst()
    {
        // Three buffers of 8 samples each; popping from an empty ring returns null at once instead
        // of blocking.
        SharedBuffers* buffers = Module1.SharedBuffersCtor((SharedBuffers*)Module1.@new(96U), 8, 3, false);
        Assert.True(Module1.SharedBuffersPop(buffers) == null);
        int[] ids = new int[4];
        for (int index = 0; index < 4; index++)
        {
            // NextFree hands out buffers by id in turn, wrapping after the last.
            SharedBuffer* buffer = Module1.SharedBuffersNextFree(buffers);
            ids[index] = Module1.SharedBufferGetId(buffer);
            Assert.Equal(8U, Module1.ShortVectorSize((std.ShortVector*)buffer));
            Module1.SharedBuffersPush(buffers, buffer);
        }
        Assert.Equal(new[] { 0, 1, 2, 0 }, ids);
        // Three slots: the fourth push overwrote the oldest, buffer 0.
        Assert.Equal(1, Module1.SharedBufferGetId(Module1.SharedBuffersPop(buffers)));
        Assert.Equal(2, Module1.SharedBufferGetId(Module1.SharedBuffersPop(buffers)));
        Assert.Equal(0, Module1.SharedBufferGetId(Module1.SharedBuffersPop(buffers)));
        Module1.SharedBuffersDtor(buffers);
    }
}
